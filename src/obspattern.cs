/// <summary>
/// Tile behaviour on entry: TypePlay plays a state, TypeTrigger sets a trigger.
/// </summary>
public enum obspattern
{
    None,
    TypePlay,
    TypeTrigger,
}
