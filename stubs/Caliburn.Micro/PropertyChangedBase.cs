// Stand-in for Caliburn.Micro 1.x: property change notification, written from the callers in the WPF parts.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Caliburn.Micro
{
    /// <summary>
    /// INotifyPropertyChanged that can be switched off and raised by name.
    /// </summary>
    public interface INotifyPropertyChangedEx : INotifyPropertyChanged
    {
        void NotifyOfPropertyChange(string propertyName);

        void Refresh();
    }

    /// <summary>
    /// Base for objects that raise PropertyChanged; the event is raised on the UI thread
    /// (see <see cref="Execute"/>).
    /// </summary>
    [Serializable]
    public class PropertyChangedBase : INotifyPropertyChangedEx
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public PropertyChangedBase()
        {
            IsNotifying = true;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// While false, no PropertyChanged is raised.
        /// </summary>
        [Browsable(false)]
        public bool IsNotifying { get; set; }

        /// <summary>
        /// Announces that every property may have changed.
        /// </summary>
        public void Refresh()
        {
            NotifyOfPropertyChange(string.Empty);
        }

        public virtual void NotifyOfPropertyChange(string propertyName)
        {
            if (IsNotifying)
            {
                Execute.OnUIThread(() => OnPropertyChanged(new PropertyChangedEventArgs(propertyName)));
            }
        }

        /// <summary>
        /// Raises PropertyChanged for the property named by <paramref name="property"/>, e.g.
        /// <c>() => Name</c>.
        /// </summary>
        public void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            NotifyOfPropertyChange(property.GetMemberInfo().Name);
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            var handler = _propertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    public static class ExtensionMethods
    {
        /// <summary>
        /// The member a lambda such as <c>() => Name</c> or <c>x => x.Name</c> reads.
        /// </summary>
        public static MemberInfo GetMemberInfo(this Expression expression)
        {
            var lambda = expression as LambdaExpression;
            var body = lambda != null ? lambda.Body : expression;
            var unary = body as UnaryExpression;
            if (unary != null && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
            {
                body = unary.Operand;
            }

            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression does not name a member.", "expression");
            }

            return member.Member;
        }
    }
}
