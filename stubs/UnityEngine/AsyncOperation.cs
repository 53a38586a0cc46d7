// Stand-in for UnityEngine.AsyncOperation: an operation that is always already done.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get { return true; } }
    }
}
