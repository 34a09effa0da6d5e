/*
 * Updates puzzle piece depth for the parent container, then completes at once.
 */
namespace WelreNia
{
    public class SetContainerDepthCommand : Command
    {
        public bool draged;

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            // While dragged, the container updates its own depth; otherwise the parent game state
            // recalculates depth for that container.
            if (draged)
            {
                PuzzleDynamicPieceContainer container = gameObject.GetComponentInParent<PuzzleDynamicPieceContainer>();
                container.UpdateDepth(draged);
            }
            else
            {
                PuzzleDynamicGameState gameState = gameObject.GetComponentInParent<PuzzleDynamicGameState>();
                PuzzleDynamicPieceContainer container = gameObject.GetComponentInParent<PuzzleDynamicPieceContainer>();
                gameState.UpdateDepth(container);
            }
            // Completes synchronously in both branches.
            Complete(true);
        }
    }
}
