/*
 * Builds a numeric input mask for a DevExpress text editor from the number kind, MaxLength,
 * DecimalPlaces and the separator switch, and keeps a bindable Value in step with the editor's
 * EditValue. A change to any of these settings, MaxLength included, runs FormatValue, which
 * rebuilds Mask from empty each time. Value and EditValue feed each other: setting Value writes
 * EditValue, and an edit raises OnEditValueChanged, which writes Value back. Value binds two-way
 * by default, so a bound source receives edits without extra binding setup.
 */
#region Using Namespaces

using System.Windows;
using DevExpress.Xpf.Editors;
using Velrinex.Client.Windows.ControlsV2.TextBox.Enumerables;
using Velrinex.Client.Windows.Helpers;

#endregion

namespace Velrinex.Client.Windows.ControlsV2.TextBox
{
    public class NumberBox
        : TextBox
    {
        // Using a DependencyProperty as the backing store for ThousandSeparatorEnabled.  This enables animation, styling, binding, etc...
        #region ThousandSeparatorEnabledProperty
        public static readonly DependencyProperty ThousandSeparatorEnabledProperty =
            DependencyProperty.Register( StringTable.c4xlrLdQk(700, StringTable.NXRHeW21r), typeof( bool ), typeof( NumberBox ),
                new PropertyMetadata( new PropertyChangedCallback( ( d, e ) =>
                {
                    // The callback runs FormatValue so the mask matches the new setting; the
                    // pattern test skips any object that is not a NumberBox.
                    if ( d is NumberBox numberBox )
                        numberBox.FormatValue();
                } ) ) );
        #endregion

        public static readonly DependencyProperty DecimalPlacesProperty =
            DependencyProperty.Register( nameof(DecimalPlaces), typeof( int ), typeof( NumberBox ),
                new PropertyMetadata( new PropertyChangedCallback( ( d, e ) =>
                {
                    if ( d is NumberBox numberBox )
                        numberBox.FormatValue();
                } ) ) );

        public static readonly DependencyProperty NumberTypeProperty =
            DependencyProperty.Register( nameof(NumberType), typeof( NumberType ), typeof( NumberBox ),
                new PropertyMetadata( new PropertyChangedCallback( ( d, e ) =>
                {
                    if ( d is NumberBox numberBox )
                        numberBox.FormatValue();
                } ) ) );

        /// <summary>
        /// The number shown; it follows the editor's value both ways.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register( nameof(Value), typeof( object ), typeof( NumberBox ),
                new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ( d, e ) => ( ( NumberBox )d ).EditValue = e.NewValue ) );

        #region Properties
        public object Value
        {
            get => GetValue( ValueProperty );
            set => SetValue( ValueProperty, value );
        }

        public NumberType NumberType
        {
            get => ( NumberType )GetValue( NumberTypeProperty );
            set => SetValue( NumberTypeProperty, value );
        }
        
        public bool ThousandSeparatorEnabled
        {
            get => ( bool )GetValue( ThousandSeparatorEnabledProperty );
            set => SetValue( ThousandSeparatorEnabledProperty, value );
        }
        public int DecimalPlaces
        {
            get => ( int )GetValue( DecimalPlacesProperty );
            set => SetValue( DecimalPlacesProperty, value );
        }
        #endregion

        protected override void OnEditValueChanged( EditValueChangedEventArgs e )
        {
            // Copies the editor's new value into Value. When the change began in Value, the value
            // written back equals the stored one, so WPF does not run Value's change callback
            // again.
            Value = e.NewValue;
            base.OnEditValueChanged( e );
        }

        protected override void MaxLengthChanged( DependencyPropertyChangedEventArgs e )
        {
            // Every length in the mask comes from MaxLength, so a new limit rebuilds the mask.
            FormatValue();
        }
        
        private void FormatValue()
        {
            // Starting from empty means each call replaces the whole mask. If NumberType matches
            // neither branch, or no positions are produced, Mask stays empty and MaskType is left
            // as it was.
            Mask = string.Empty;
            NumberType numberType = NumberType;

            if (numberType == Enumerables.NumberType.Integer)
            {
                if (ThousandSeparatorEnabled)
                {
                    // Prepends one piece per position. After every third position, while more
                    // positions remain, it also prepends the extra piece, so groups are counted
                    // from the right. With A as the repeated piece and B as the extra one,
                    // MaxLength 7 gives A B A A A B A A A.
                    for (int position = 1; position <= MaxLength; position++)
                    {
                        Mask = Mask.Insert( 0, StringTable.c4xlrLdQk(806, StringTable.NXRHeW21r) );

                        if (position % 3 == 0 && position < MaxLength)
                        {
                            Mask = Mask.Insert( 0, StringTable.c4xlrLdQk(812, StringTable.NXRHeW21r) );
                        }
                    }
                }
                else
                {
                    // Without the separator switch the mask is just MaxLength copies of the same
                    // piece.
                    for (int position = 1; position <= MaxLength; position++)
                    {
                        Mask += StringTable.c4xlrLdQk(806, StringTable.NXRHeW21r);
                    }
                }
            }
            else if (numberType == Enumerables.NumberType.FixedPoint)
            {
                if (DecimalPlaces > 0)
                {
                    if(ThousandSeparatorEnabled)
                    {
                        // Only MaxLength minus DecimalPlaces positions come before the fractional
                        // part. If DecimalPlaces is MaxLength or more, the loop runs zero times.
                        // The extra-piece test compares against MaxLength rather than this count,
                        // so MaxLength 5 with DecimalPlaces 2 also prepends the extra piece after
                        // the third and last position.
                        for (int position = 1; position <= MaxLength - DecimalPlaces; position++)
                        {
                            Mask = Mask.Insert( 0, StringTable.c4xlrLdQk(806, StringTable.NXRHeW21r) );

                            if (position % 3 == 0 && MaxLength > position)
                            {
                                Mask = Mask.Insert( 0, StringTable.c4xlrLdQk(812, StringTable.NXRHeW21r) );
                            }
                        }
                    }
                    else
                    {
                        for (int position = 1; position <= MaxLength - DecimalPlaces; position++)
                        {
                            Mask += StringTable.c4xlrLdQk(806, StringTable.NXRHeW21r);
                        }
                    }

                    if (Mask.Length > 0)
                    {
                        // Removes the last single character, not a whole piece, before the piece
                        // that starts the fractional part is appended. The length check keeps
                        // Remove from throwing on an empty mask.
                        Mask = Mask.Remove( Mask.Length - 1, 1 );
                    }
                    Mask += StringTable.c4xlrLdQk(818, StringTable.NXRHeW21r);

                    // Appends one fractional piece per decimal place, so DecimalPlaces 2 adds two
                    // copies.
                    for (int place = 0; place < DecimalPlaces; place++)
                    {
                        Mask += StringTable.c4xlrLdQk(826, StringTable.NXRHeW21r);
                    }
                }
                else
                {
                    // With zero or negative DecimalPlaces, the separator case builds the same
                    // grouped mask, trims its last character and appends the same following piece
                    // as above. The plain case appends no such piece.
                    if(ThousandSeparatorEnabled)
                    {
                        for (int position = 1; position <= MaxLength; position++)
                        {
                            Mask = Mask.Insert( 0, StringTable.c4xlrLdQk(806, StringTable.NXRHeW21r) );

                            if (position % 3 == 0 && MaxLength > position)
                            {
                                Mask = Mask.Insert( 0, StringTable.c4xlrLdQk(812, StringTable.NXRHeW21r) );
                            }
                        }

                        if (Mask.Length > 0)
                        {
                            Mask = Mask.Remove( Mask.Length - 1, 1 );
                        }
                        Mask += StringTable.c4xlrLdQk(818, StringTable.NXRHeW21r);
                    }
                    else
                    {
                        for (int position = 1; position <= MaxLength; position++)
                        {
                            Mask += StringTable.c4xlrLdQk(806, StringTable.NXRHeW21r);
                        }
                    }
                }
            }

            // Numeric mask mode is set only when a mask was built; an empty mask leaves MaskType
            // unchanged.
            if (!string.IsNullOrEmpty( Mask ))
            {
                MaskType = MaskType.Numeric;
            }
        }

        private void HandleRefresh( object sender, RoutedEventArgs e )
        {
            FormatValue();
        }
    }
}
