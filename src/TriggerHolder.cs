/// <summary>
/// Binds BaseHolder to TriggerContent rows with no added members.
/// </summary>
public class TriggerHolder : BaseHolder<TriggerContent>{
    
}
