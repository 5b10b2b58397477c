/*
 * Stores three delegates handed in through Init and exposes them as static entry points: building
 * a solid colour brush from text, building a linear gradient brush from its XML value, and looking
 * up a constructor on a type. Each public method reads its delegate through a private property.
 * That property throws an error raised via Log.Error while the delegate is still null, so Init has
 * to run before any of them is called.
 */
using System;
using System.Reflection;

using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Brushes;
using Velrinex.Client.Common.Parsing.Interfaces;

namespace Velrinex.Client.Common.Parsing.Dependencies
{
    public static class ParsingHelpers
    {
        /// <summary>
        /// Source type passed to Log.Error by the guard properties below.
        /// </summary>
        private static readonly Type Type = typeof(ParsingHelpers);

        private static Func<string, IParsedSolidColorBrush> createSolidColorBrushFunc;

        /// <summary>
        /// Guard for the public method below: a call made before Init fails here with a logged
        /// error instead of as a null delegate invocation.
        /// </summary>
        private static Func<string, IParsedSolidColorBrush> CreateSolidColorBrushFunc
        {
            get
            {
                if (createSolidColorBrushFunc == null)
                    throw Log.Error(Type,
                                    $"The function for creating {nameof(IParsedSolidColorBrush)} was not initialized!");

                return createSolidColorBrushFunc;
            }
        }

        public static IParsedSolidColorBrush CreateSolidColorBrush(string text) => 
            CreateSolidColorBrushFunc(text);

        private static Func<LinearGradientBrushXml, IParsedLinearGradientBrush> createLinearGradientBrushFunc;

        private static Func<LinearGradientBrushXml, IParsedLinearGradientBrush> CreateLinearGradientBrushFunc
        {
            get
            {
                if (createLinearGradientBrushFunc == null)
                    throw Log.Error(Type,
                                    $"The function for creating {nameof(IParsedLinearGradientBrush)} was not initialized!");

                return createLinearGradientBrushFunc;
            }
        }

        public static IParsedLinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushXml xmlValue) => 
            CreateLinearGradientBrushFunc(xmlValue);

        private static Func<Type, Type[], ConstructorInfo> getConstructorFunc;

        private static Func<Type, Type[], ConstructorInfo> GetConstructorFunc
        {
            get
            {
                if (getConstructorFunc == null)
                    throw Log.Error(Type,
                                    $"The function for creating {nameof(IParsedLinearGradientBrush)} was not initialized!");

                return getConstructorFunc;
            }
        }

        /// <summary>
        /// Extension on Type: the containing type and the parameter types are passed unchanged to
        /// the injected lookup delegate, so the matching rules are whatever that delegate applies.
        /// </summary>
        public static ConstructorInfo GetConstructor(this Type containerType,
                                                     params Type[] ctorParamTypes) =>
            GetConstructorFunc(containerType, 
                               ctorParamTypes);

        /// <summary>
        /// Replaces all three delegates on every call; a null argument leaves the matching guard
        /// property throwing.
        /// </summary>
        public static void Init(Func<string, IParsedSolidColorBrush>                                         createSolidColorBrushFunc,
                               Func<LinearGradientBrushXml, IParsedLinearGradientBrush>                     createLinearGradientBrushFunc,
                               Func<Type, Type[], ConstructorInfo> getConstructorFunc)
        {
            ParsingHelpers.createSolidColorBrushFunc    = createSolidColorBrushFunc;
            ParsingHelpers.createLinearGradientBrushFunc = createLinearGradientBrushFunc;
            ParsingHelpers.getConstructorFunc           = getConstructorFunc;
        }
    }
}
