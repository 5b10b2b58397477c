namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// The sample print profile of the client. No profile is set here, so every print is a
    /// normal one.
    /// </summary>
    public class cSamples
    {
        static readonly cSamples instance = new cSamples();

        eSampleStatus status = eSampleStatus.NORMAL;

        public static cSamples GetInstance()
        {
            return instance;
        }

        public bool IsSampleProfileSet()
        {
            return status != eSampleStatus.NORMAL;
        }

        public eSampleStatus getActualSatus()
        {
            return status;
        }
    }
}
