/*
 * Bindable state for a spinning-wheel button: size, text, background, a loading flag, an untyped
 * result and an asynchronous delegate. Each property pairs a field with a setter that raises
 * PropertyChanged through ModelBase on every assignment, even one that repeats the current value.
 * Nothing in this class runs the delegate or sets IsLoading and Result, so the caller drives that
 * sequence.
 */
using Velrinex.Client.Common.Models;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls.VelrinexSpinningWheelButton.ViewModel
{
    public class SpinningWheelButtonViewModel : ModelBase
    {
        private string _text;
        private double _width;
        private double _height;
        private Brush _background;
        private bool _isLoading;
        private object _result;
        /// <summary>
        /// Takes one object argument and produces an awaitable object result; the class only stores
        /// it and never invokes it.
        /// </summary>
        private Func<object, Task<object>> _task;

        public double Height
        {
            get
            {
                return this._height;
            }
            set
            {
                this._height = value;
                this.OnPropertyChanged(nameof(this.Height));
            }
        }
        public double Width
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
                this.OnPropertyChanged(nameof(this.Width));
            }
        }

        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
                this.OnPropertyChanged(nameof(this.Text));
            }
        }

        public Brush Background
        {
            get
            {
                return this._background;
            }
            set
            {
                this._background = value;
                this.OnPropertyChanged(nameof(this.Background));
            }
        }

        public bool IsLoading
        {
            get
            {
                return this._isLoading;
            }
            set
            {
                this._isLoading = value;
                this.OnPropertyChanged(nameof(this.IsLoading));
            }
        }

        /// <summary>
        /// Result accepts any object, null included; no type is enforced here.
        /// </summary>
        public object Result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result = value;
                this.OnPropertyChanged(nameof(this.Result));
            }
        }

        public Func<object, Task<object>> Task
        {
            get
            {
                return this._task;
            }
            set
            {
                this._task = value;
                OnPropertyChanged(nameof(this.Task));
            }
        }

        /// <summary>
        /// Width and Height start at NaN, the value WPF uses for automatic sizing, so a
        /// FrameworkElement bound to them sizes itself until explicit numbers are assigned.
        /// </summary>
        public SpinningWheelButtonViewModel() : base()
        {
            this.Width = Double.NaN;
            this.Height = Double.NaN;
        }
    }
}
