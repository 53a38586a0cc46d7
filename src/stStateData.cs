/*
 * The animator state name of each action state.
 */
public struct stStateData
{
    /// <summary>
    /// Names are shared: Run and RunInHome both give run, while Idle, IdelInHome and any unlisted
    /// value give idle.
    /// </summary>
    public static string GetActionName(eActionState state)
    {
        switch (state)
        {
            case eActionState.Walk:
                return "walk";
            case eActionState.Run:
            case eActionState.RunInHome:
                return "run";
            case eActionState.Skill:
                return "skill";
            case eActionState.Attack:
                return "attack";
            case eActionState.Scaunter:
                return "scaunter";
            case eActionState.Turning:
                return "turning";
            // This also catches numbers cast to eActionState that name no member, so the method
            // never returns null.
            default:
                return "idle";
        }
    }
}
