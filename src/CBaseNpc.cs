/// <summary>
/// Callback that receives the sending CBaseNpc and an eActionState value.
/// </summary>
public delegate void EnterStateEventHandler( CBaseNpc sender, eActionState state );
