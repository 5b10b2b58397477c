/*
 * Plain holder for one transfer state: an identifier, a display name and an integer value. The
 * constructor takes the value before the name, unlike the property order, and assigns all three
 * without checks.
 */
namespace Velrinex.Types
{
    public class cBAS_OPTransferState
    {
        private string FGUID;
        private string Fname;
        private int Fvalue;
        public string GUID
        {
            get => this.FGUID;
            set => this.FGUID = value;
        }
        public string Name
        {
            get => this.Fname;
            set => this.Fname = value;
        }
        public int Value
        {
            get => this.Fvalue;
            set => this.Fvalue = value;
        }
        public cBAS_OPTransferState(string guid, int value, string name)
        {
            this.GUID = guid;
            this.Name = name;
            this.Value = value;
        }
    }
}
