namespace Velrinex.Forms
{
    /// <summary>
    /// Plain holder used as the grouping key; items are matched to groups by Name, so names should
    /// be unique.
    /// </summary>
    public class VelrinexMenuGroup
    {
        private string Header1;
        public string Header
        {
            get
            {
                return this.Header1;
            }
            set
            {
                this.Header1 = value;
            }
        }

        private string Name1;
        public string Name
        {
            get
            {
                return this.Name1;
            }
            set
            {
                this.Name1 = value;
            }
        }
    }
}
