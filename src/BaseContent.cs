/// <summary>
/// Base for table records; Init takes the record key from the element's first integer, and
/// overrides can read more fields.
/// </summary>
public abstract class BaseContent
{
    public int Key;

    protected BaseContent()
    {
    }

    public virtual void Init(FileStreamElement element)
    {
        this.Key = element.intList[0];
    }
}
