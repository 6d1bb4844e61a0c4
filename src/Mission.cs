/// <summary>
/// Three mission kinds, dealt to GamePlay's levels in turn.
/// </summary>
public enum Mission
{
    Mission1,
    Mission2,
    Mission3
}
