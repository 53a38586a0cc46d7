/// <summary>
/// Timer callback given the arguments set with the timer.
/// </summary>
public delegate void TimerCallBack(params object[] args);
