/*
 * Reads and writes one named property inside a container and keeps a cached, typed copy of its
 * value. Subclasses say how to find, create, read, write and remove the underlying node, and this
 * base decides when each of those happens. Reading Value builds the copy once through CreateValue,
 * using one of the two converters. Every read then checks it against the container and falls back
 * to DefaultValue when the node is missing or empty. Writing creates the node if needed and stores
 * the value, or removes the node when a value equal to the default should not be kept.
 */
using System;
using System.Collections.Generic;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Common.Parsing.PropertyWrappers
{
    public abstract class PropertyWrapperBase<TProperty, TWrapper> : IPropertyWrapperBase where TWrapper : class
    {

        private TWrapper _wrapperContainer;
        public TWrapper WrapperContainer
        {
            get => _wrapperContainer;
            private set => _wrapperContainer = value;
        }

        private string _propertyName;
        public string PropertyName
        {
            get => _propertyName;
            private set => _propertyName = value;
        }

        /// <summary>
        /// Only one of the two converters is set, depending on which constructor ran, and the other
        /// stays null. CreateValue prefers this whole-node converter when it is present.
        /// </summary>
        private Func<TWrapper, TProperty> _convertElement;
        public Func<TWrapper, TProperty> ConvertElement
        {
            get => _convertElement;
            private set => _convertElement = value;
        }

        /// <summary>
        /// This converter receives the subclass's raw node value and is only called when that value
        /// is not null.
        /// </summary>
        private Func<object, TProperty> _convertElementValue;
        public Func<object, TProperty> ConvertElementValue
        {
            get => _convertElementValue;
            private set => _convertElementValue = value;
        }

        private TProperty _defaultValue;
        public TProperty DefaultValue
        {
            get => _defaultValue;
            private set => _defaultValue = value;
        }



        public PropertyWrapperBase(TWrapper wrapperContainer, string propertyName, Func<TWrapper, TProperty> convert, TProperty defaultValue)
        {
            // Safe mode is on by default, so a failure in CreateValue is logged and yields
            // DefaultValue instead of propagating.
            UseSafeMode = true;

            this.ConvertElement = convert;
            InitFields(wrapperContainer, propertyName, defaultValue);
        }

        public PropertyWrapperBase(TWrapper wrapperContainer, string propertyName, Func<object, TProperty> convert, TProperty defaultValue)
        {
            UseSafeMode = true;

            this.ConvertElementValue = convert;
            InitFields(wrapperContainer, propertyName, defaultValue);
        }

        private void InitFields(TWrapper wrapperContainer, string propertyName, TProperty defaultValue)
        {
            this.WrapperContainer = wrapperContainer;
            this.PropertyName = propertyName;
            this.DefaultValue = defaultValue;
        }



        /// <summary>
        /// When a read finds no node, CreateValue creates it and tries again one level deeper.
        /// </summary>
        private bool _createPropertyWrapperIfNotExists;
        public bool CreatePropertyWrapperIfNotExists
        {
            get => _createPropertyWrapperIfNotExists;
            set => _createPropertyWrapperIfNotExists = value;
        }

        /// <summary>
        /// When this is set, writing a value equal to DefaultValue removes the node instead of
        /// storing it, and no node is created for such a value.
        /// </summary>
        private bool _removePropertyWrapperForDefaultValue;
        public bool RemovePropertyWrapperForDefaultValue
        {
            get => _removePropertyWrapperForDefaultValue;
            set => _removePropertyWrapperForDefaultValue = value;
        }

        /// <summary>
        /// When this is set, the first fallback to the default goes through the Value setter, so
        /// the default is also written into the container.
        /// </summary>
        private bool _setDefaultValue;
        public bool SetDefaultValue
        {
            get => _setDefaultValue;
            set => _setDefaultValue = value;
        }

        /// <summary>
        /// Limits that write-through to a single time, and later fallbacks only reset the cached
        /// field.
        /// </summary>
        private bool _isDefaultValueSet;
        public bool IsDefaultValueSet
        {
            get => _isDefaultValueSet;
            private set => _isDefaultValueSet = value;
        }

        private bool _useSafeMode;
        public bool UseSafeMode
        {
            get => _useSafeMode;
            set => _useSafeMode = value;
        }

        private bool _isValueCreated;
        public bool IsValueCreated
        {
            get => _isValueCreated;
            private set => _isValueCreated = value;
        }

        private TProperty _value;
        public TProperty Value
        {
            get
            {
                // The value is built lazily on the first read only. The check below still runs on
                // every read, so if the node was removed in the meantime, the next read returns
                // DefaultValue.
                if (!IsValueCreated)
                {
                    _value = CreateValue();
                    IsValueCreated = true;
                }

                SynchronizePropertyWrapperValue();

                return _value;
            }
            set
            {
                // The node is created only when it is absent, and CreatePropertyWrapperIfNecessary
                // skips creation when the value is about to be removed anyway.
                if (PropertyWrapper is null)
                {
                    CreatePropertyWrapperIfNecessary(value);
                }

                SetPropertyWrapperValue(value);

                _value = value;
                IsValueCreated = true;
            }
        }

        /// <summary>
        /// Falls back to the default when the node is missing or holds a null raw value. It also
        /// does so when the cached value already equals the default, which is how the one-time
        /// write of the default happens even while a node exists.
        /// </summary>
        private void SynchronizePropertyWrapperValue()
        {
            if (PropertyWrapperExists)
            {
                if (PropertyWrapperHasValue)
                {
                    if (EqualityComparer<TProperty>.Default.Equals(_value, DefaultValue))
                    {
                        SetToDefaultValue();
                    }
                }
                else
                {
                    SetToDefaultValue();
                }
            }
            else
            {
                SetToDefaultValue();
            }
        }
        private void SetToDefaultValue()
        {
            if (!IsDefaultValueSet && SetDefaultValue)
            {
                // This goes through the setter and not the getter, so it cannot start another
                // synchronization; IsDefaultValueSet is only set after it returns.
                Value = DefaultValue;
            }
            else
            {
                _value = DefaultValue;
            }

            IsDefaultValueSet = true;
        }


        protected bool ShouldRemovePropertyWrapper(object forValue)
        {
            if (RemovePropertyWrapperForDefaultValue)
            {
                // The comparison uses object.Equals, so a null value counts as default when the
                // default is null, and boxed values compare by their own Equals.
                return Equals(forValue, DefaultValue);
            }

            return false;
        }

        protected void CreatePropertyWrapperIfNecessary(object forValue)
        {
            if (PropertyWrapper is not null)
            {
                return;
            }

            if (ShouldRemovePropertyWrapper(forValue))
            {
                return;
            }

            CreatePropertyWrapper();
        }

        /// <summary>
        /// The subclass must leave a reachable node behind, or the error is logged and thrown as a
        /// NullReferenceException.
        /// </summary>
        protected void CreatePropertyWrapper()
        {
            CreatePropertyWrapperImpl();

            if (PropertyWrapper is null)
            {
                var message = "Couldn't create a PropertyWrapper.";
                throw Log.Error(this, message, new NullReferenceException(message));
            }
        }

        protected void SetPropertyWrapperValue(TProperty value)
        {
            if (RemovePropertyWrapperForDefaultValue && Equals(value, DefaultValue))
            {
                RemovePropertyWrapper();
                return;
            }

            object valueToSet = value;

            // A nested parser is stored as its serialized form and not as the object itself.
            if (value is ConcreteParserBase concreteParserBase)
                valueToSet = concreteParserBase.Serialize();

            SetPropertyWrapperValueImpl(valueToSet);
        }

        protected virtual TProperty CreateValue()
        {
            return CreateValue(0);
        }
        /// <summary>
        /// Level counts retries after node creation: level 0 is the first read and level 1 follows
        /// a creation. For example, if a created node still cannot be found, level 1 creates again
        /// and calls level 2, which throws. In safe mode that exception is caught at level 2 and
        /// DefaultValue travels back up the chain. Otherwise each level rethrows it.
        /// </summary>
        private TProperty CreateValue(int level)
        {
            TProperty result = DefaultValue;

            try
            {
                if (level >= 2)
                {
                    throw Log.Warn(this, "Couln't create Value.", new ForStackTraceException().WithData(new { Wrapper = this, Level = level }));
                }

                if (PropertyWrapperExists)
                {
                    if (ConvertElement is not null)
                    {
                        result = ConvertElement(PropertyWrapper);
                    }
                    else
                    {
                        // A null raw value leaves the result at DefaultValue without calling the
                        // converter.
                        object value = GetPropertyWrapperValue();
                        if (value is not null)
                        {
                            result = ConvertElementValue(value);
                        }
                    }
                }
                else
                {
                    if (CreatePropertyWrapperIfNotExists)
                    {
                        CreatePropertyWrapper();
                        result = CreateValue(level + 1);
                    }
                }
            }
            catch (Exception e)
            {
                if (UseSafeMode)
                {
                    result = DefaultValue;
                    Log.Warn(this, $"While getting value from PropertyWrapper '{PropertyWrapper}'.", e);
                }
                else
                {
                    throw;
                }
            }

            return result;
        }



        protected abstract TWrapper PropertyWrapper { get; }

        /// <summary>
        /// Both checks are needed, because a subclass may report the property present while its
        /// node lookup returns null, or the other way round.
        /// </summary>
        public bool PropertyWrapperExists
        {
            get
            {
                if (!ContainsProperty())
                {
                    return false;
                }

                return PropertyWrapper is not null;
            }
        }
        public bool PropertyWrapperHasValue => GetPropertyWrapperValue() is not null;
        /// <summary>
        /// Reading this property always throws InvalidOperationException.
        /// </summary>
        public bool PropertyWrapperHasValidValue => throw new InvalidOperationException("After you've modified the PropertyWrapper or one of its children, the PropertyWrapper becomes invalid. You can't remove it without retrieving a new one through the WrapperContainer.");

        protected abstract object GetPropertyWrapperValue();

        public abstract void RemovePropertyWrapper();

        protected abstract void CreatePropertyWrapperImpl();
        protected abstract void SetPropertyWrapperValueImpl(object value);

        protected abstract bool ContainsProperty();
    }
}
