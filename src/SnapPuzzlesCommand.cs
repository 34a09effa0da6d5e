/*
 * Asks the parent piece container to snap new pieces, and completes successfully even when no
 * container is found.
 */
namespace WelreNia
{
    public class SnapPuzzlesCommand : Command
    {

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            PuzzleDynamicPieceContainer container = gameObject.GetComponentInParent<PuzzleDynamicPieceContainer>();
            if (container)
            {
                container.SnapNewPieces();
            }
            Complete(true);
        }
    }
}
