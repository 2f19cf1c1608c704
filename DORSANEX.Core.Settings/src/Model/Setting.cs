/*
 * Shared base for the model settings. The untyped Setting keeps identity, lazily evaluated name
 * and description, dependency, default and validation. It publishes changes through a
 * BehaviorSubject seeded with the default, so a new subscriber gets the current value at once.
 * Setting<T> keeps the typed value behind a reader-writer lock. Its setter skips values the
 * subclass's ValueUnchanged calls equal, writes under the write lock, then publishes.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

namespace DORSANEX.Core.Settings.Model
{
    public abstract class Setting : ISetting
    {
        private readonly Func<string> getName;
        private readonly Func<string> getDescription;

        public long Id { get; }

        public Guid SID { get; set; }

        public string Name => getName();
        /// <summary>
        /// Null when no description function was given, whereas Name throws if getName is null.
        /// </summary>
        public string? Description => getDescription?.Invoke();

        public IBooleanSetting? DependsOn { get; }

        public abstract object GetValue();

        internal abstract void SetValue(object value);
        
        public object DefaultValue { get; }
        
        public ISettingValidation? Validation { get; set; }

        /// <summary>
        /// A missing rule and a null error both yield the empty string, so empty means no error.
        /// </summary>
        public virtual string Validate(object value)
        {
            return Validation?.GetError(value) ?? string.Empty;
        }

        private readonly ISubject<object> valueSubject;

        public IObservable<object> BaseObservable() => valueSubject.AsObservable();

        protected void OnValueChanged(object value)
        {
            valueSubject.OnNext(value);
        }

        /// <summary>
        /// Readers run concurrently, while only one setter at a time can hold the upgradeable lock.
        /// </summary>
        protected readonly ReaderWriterLockSlim RWLock = new ReaderWriterLockSlim();

        internal Setting(long id, Guid sid, Func<string> getName, Func<string> getDescription, object defaultValue,
            IBooleanSetting dependsOn = null)
        {
            this.getName = getName;
            this.getDescription = getDescription;
            Id = id;
            SID = sid;
            DependsOn = dependsOn;
            DefaultValue = defaultValue;
            valueSubject = new BehaviorSubject<object>(defaultValue);
        }
    }

    public abstract class Setting<T> : Setting
    {
        private T value;

        public override object GetValue()
        {
            return Value;
        }

        /// <summary>
        /// Unboxes directly, so the object must hold exactly T; for example, a boxed int given to a
        /// long setting throws InvalidCastException.
        /// </summary>
        internal override void SetValue(object value)
        {
            Value = (T)value;
        }

        protected abstract bool ValueUnchanged(T oldValue, T newValue);

        public T Value
        {
            get
            {
                RWLock.EnterReadLock();
                try
                {
                    return value;
                }
                finally
                {
                    RWLock.ExitReadLock();
                }
            }
            protected set
            {
                RWLock.EnterUpgradeableReadLock();
                try
                {
                    // The comparison runs under the upgradeable lock, so no other setter can
                    // change the value between comparison and write.
                    if (ValueUnchanged(this.value, value))
                        return;
                    
                    RWLock.EnterWriteLock();

                    try
                    {
                        this.value = value;
                    }
                    finally
                    {
                        RWLock.ExitWriteLock();
                    }

                    // Published after the write lock is released but while the upgradeable lock is
                    // held, so readers already see the new value and notifications follow write
                    // order.
                    OnValueChanged(value);
                }
                finally
                {
                    RWLock.ExitUpgradeableReadLock();
                }
            }
        }

        protected internal Setting(long id, Guid sid, Func<string> getName, Func<string> getDescription,
            object defaultValue, IBooleanSetting dependsOn = null) :
            base(id, sid, getName, getDescription, defaultValue, dependsOn)
        {
            // The value starts as the default observers are first given, so a stored value is
            // compared with that default.
            value = (T)defaultValue;
        }
    }
}
