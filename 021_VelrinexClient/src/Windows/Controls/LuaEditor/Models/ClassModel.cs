/*
 * Describes the public members of the type argument T through reflection, as method and property
 * models. The constructor reads T's name and namespace once. Each of the four member properties
 * builds its reflection query on first read, stores it in its field and returns that same sequence
 * afterwards. The stored sequences are deferred LINQ queries, so every enumeration runs the
 * projection again and yields new MethodModel or PropertyModel objects.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using Velrinex.Client.Windows.Controls.LuaEditor.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Velrinex.Client.Windows.Controls.LuaEditor.Models
{
    public class ClassModel<T> : IClassModel
    {
        /// <summary>
        /// Taken once from typeof(T) in the constructor; Name and Namespace return these without
        /// further reflection.
        /// </summary>
        private readonly string name;
        private readonly string ns;
        private readonly Type type;

        /// <summary>
        /// Each stays null until its property is first read; a null field is the only test for
        /// whether the query still has to be built.
        /// </summary>
        private IEnumerable<IMethodModel> publicMethods;
        private IEnumerable<IMethodModel> publicStaticMethods;
        private IEnumerable<IPropertyModel> publicProperties;
        private IEnumerable<IPropertyModel> publicStaticProperties;

        private string comment;
        private string linkName;

        public ClassModel()
        {
            type = typeof(T);
            name = type.Name;
            ns = type.Namespace;
        }

        public string Comment
        {
            get => comment;
            set
            {
                comment = value;
            }
        }

        public string LinkName
        {
            get => linkName;
            set
            {
                linkName = value;
            }
        }

        public string Name => name;

        public string Namespace => ns;

        public IEnumerable<IMethodModel> PublicMethods
        {
            get
            {
                if (publicMethods == null)
                {
                    // With no binding flags GetMethods returns public instance and static methods,
                    // inherited ones included. A class with a property Foo therefore also yields
                    // get_Foo here, along with Object's ToString.
                    var methods = type.GetMethods();
                    publicMethods = methods.Where((m) => m.IsPublic).Select(m => new MethodModel(m));
                }

                return publicMethods;
            }
        }

        public IEnumerable<IPropertyModel> PublicProperties
        {
            get
            {
                if (publicProperties == null)
                {
                    // Public instance properties, inherited ones included; static properties are
                    // left to PublicStaticProperties.
                    var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                    publicProperties = properties.Select((p) => new PropertyModel(p));
                }

                return publicProperties;
            }
        }

        public IEnumerable<IMethodModel> PublicStaticMethods
        {
            get
            {
                if (publicStaticMethods == null)
                {
                    // Without FlattenHierarchy only statics declared on T itself are returned, so
                    // a public static method of a base class does not appear.
                    var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Static);
                    publicStaticMethods = methods.Where((m) => m.IsStatic && m.IsPublic).Select(m => new MethodModel(m));
                }

                return publicStaticMethods;
            }
        }

        public IEnumerable<IPropertyModel> PublicStaticProperties
        {
            get
            {
                if (publicStaticProperties == null)
                {
                    // As with the static methods, static properties declared only on a base class
                    // are not included.
                    var properties = type.GetProperties(BindingFlags.Static | BindingFlags.Public);
                    publicStaticProperties = properties.Select((p) => new PropertyModel(p));
                }

                return publicStaticProperties;
            }
        }
    }
}
