namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    /// <summary>
    /// A tile together with one of the variables it uses, as the layout checks whether another
    /// tile still uses that variable.
    /// </summary>
    public class TileVariablePair<TTile, TVariable>
    {
        public readonly TTile tileControlViewModel;
        public readonly TVariable variableToDelete;

        public TileVariablePair(TTile tileControlViewModel, TVariable variableToDelete)
        {
            this.tileControlViewModel = tileControlViewModel;
            this.variableToDelete = variableToDelete;
        }
    }
}
