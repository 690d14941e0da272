/// <summary>
/// Progress stages for a level group, declared in order from New to Done.
/// </summary>
public enum SMGroupStatus
{
    New,
    Open,
    Visited,
    Done
}

public enum SMLevelStatus
{
    New,
    Open,
    Visited,
    Done
}
