// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the MVVM library's object helpers.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace DevExpress.Mvvm.Native
{
    public static class MayBe
    {
        /// <summary>
        /// Sets the property named by the expression when the object has one that can be written.
        /// </summary>
        public static void TrySetProperty<TObject, TProperty>(this TObject obj, Expression<Func<TObject, TProperty>> property, TProperty value)
        {
            if (obj == null || (property.Body as MemberExpression)?.Member is not PropertyInfo info || !info.CanWrite)
                return;
            info.SetValue(obj, value);
        }
    }
}
