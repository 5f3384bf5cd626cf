/*
 * Lists game phases: none, then init, start and end.
 */
namespace GameMechanicsStorage
{
    public enum GameState
    {
        none,
        init,
        start,
        end
    }
}
