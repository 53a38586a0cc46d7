/// <summary>
/// Binds BaseHolder to TechContent rows and declares no members of its own.
/// </summary>
public class TechHolder : BaseHolder<TechContent>{
    
}
