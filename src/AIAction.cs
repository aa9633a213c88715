namespace Actions
{
    /// <summary>An action of the planner, held by a Node.</summary>
    public class AIAction
    {
    }
}
