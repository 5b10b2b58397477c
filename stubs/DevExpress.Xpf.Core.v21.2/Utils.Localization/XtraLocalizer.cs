// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the localizer that gives
// the text of a control's string id. The stand-in holds no string tables: the text is the id's name.
namespace DevExpress.Utils.Localization
{
    public class XtraLocalizer<T> where T : struct
    {
        /// <summary>The localizer in use.</summary>
        public static XtraLocalizer<T> Active { get; set; } = new XtraLocalizer<T>();

        public virtual string GetLocalizedString(T id)
        {
            return id.ToString();
        }
    }
}
