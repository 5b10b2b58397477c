// Stand-in for the WPF control suite's filter criteria (see DevExpress.Xpf.Core.v21.2.csproj): a
// criteria kept as the text and the values it was parsed from; it evaluates nothing.
namespace DevExpress.Data.Filtering
{
    public class CriteriaOperator
    {
        private CriteriaOperator(string criteria, object[] parameters)
        {
            Criteria = criteria;
            Parameters = parameters;
        }

        /// <summary>The criteria text as given to Parse, with its '?' placeholders.</summary>
        public string Criteria { get; }

        /// <summary>The values for the placeholders, in order.</summary>
        public object[] Parameters { get; }

        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            return new CriteriaOperator(criteria, parameters ?? new object[0]);
        }

        public override string ToString()
        {
            return Criteria;
        }
    }
}
