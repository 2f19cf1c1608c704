/*
 * Extension methods that read one named field from an EventInfo and convert it to a typed value,
 * returning a (Result, Error) tuple instead of throwing. Every reader goes through the private
 * GetNullObjectResultValue. That method finds the field's position in Names, takes the entry at
 * the same index in Values, unwraps a StatefullValue and turns a stored Exception into an error
 * message. A missing field, or an event that already carries an Error, gives a default result with
 * no error. The enum readers build on GetIntResultValue and cast the integer without checking that
 * it is a defined member.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager;

 internal static class EventConverterManagerHelper
    {

        /// <summary>
        /// Returns (null, null) when the field is missing or null; otherwise returns
        /// Convert.ToString of the value, or the exception message if the conversion throws.
        /// </summary>
        public static (string Result, string Error) GetStringResultValue(this Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, string fieldName)
        {
            string val = null;
            try
            {
                (object val2, string err) = eventInfo.GetNullObjectResultValue(fieldName);
                if (err != null)
                    return (val, err);

                if (val2 == null)
                    return (null, null);

                val = Convert.ToString(val2);
            }
            catch (Exception ex)
            {
                return (val, ex.Message);
            }

            return (val, null as string);
        }

        public static (int Result, string Error) GetIntResultValue(this Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, string fieldName)
        {
            int val = 0;
            try
            {
                (object val2, string err) = eventInfo.GetNullObjectResultValue(fieldName);
                if (err != null)
                    return (val, err);

                if (val2 == null)
                    return (val, null);

                // Convert.ToInt32 rounds doubles to the nearest even number, so 2.5 gives 2 and
                // 3.5 gives 4. A value such as 3e10 throws OverflowException, and its message is
                // returned with val still 0.
                val = Convert.ToInt32(val2);
            }
            catch (Exception ex)
            {
                return (val, ex.Message);
            }

            return (val, null);
        }

        public static (double? Result, string Error) GetNullDoubleResultValue(this Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, string fieldName)
        {
            double? val = null;
            try
            {
                (object val2, string err) = eventInfo.GetNullObjectResultValue(fieldName);
                if (err != null)
                    return (val, err);

                if (val2 == null)
                    return (null, null);

                // Strings are parsed with the current culture, so "1,5" can read differently by
                // locale; a failure returns the exception text with val still null.
                val = Convert.ToDouble(val2);
            }
            catch (Exception ex)
            {
                return (val, ex.Message);
            }

            return (val, null);
        }

        public static (bool? Result, string Error) GetNullBoolResultValue(this Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, string fieldName)
        {
            bool? val = null;
            try
            {
                (object val2, string err) = eventInfo.GetNullObjectResultValue(fieldName);
                if (err != null)
                    return (val, err);

                if (val2 == null)
                    return (null, null);

                // Numbers convert as non-zero being true, and strings must be "True" or "False" in
                // any case; other strings throw, and the message is returned.
                val = Convert.ToBoolean(val2);
            }
            catch (Exception ex)
            {
                return (val, ex.Message);
            }

            return (val, null);
        }

        public static (TimeSpan Result, string Error) GetTimeSpanResultValue(this Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, string fieldName)
        {
            TimeSpan val = TimeSpan.Zero;
            try
            {
                (object val2, string err) = eventInfo.GetNullObjectResultValue(fieldName);
                if (err != null)
                    return (val, err);

                if (val2 == null)
                    return (val, null);

                // A TimeSpan passes through and a string goes through TimeSpan.Parse, so
                // "01:30:00" gives 90 minutes. Anything else is read as a tick count, so 10000000
                // becomes one second.
                val = val2 switch
                {
                    TimeSpan time => time,
                    string insertedTimeString => TimeSpan.Parse(insertedTimeString),
                    _ => TimeSpan.FromTicks(Convert.ToInt64(val2))
                };
            }
            catch (Exception ex)
            {
                return (val, ex.Message);
            }

            return (val, null as string);
        }

        public static (MachineMode Result, string Error) GetMachineModeResultValue(this Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, string fieldName)
        {
            MachineMode val = MachineMode.Undefined;
            (int val2, string err2) = eventInfo.GetIntResultValue(fieldName);
            try
            {
                // A missing field yields int 0 with no error, so the result is (MachineMode)0; an
                // int error leaves Undefined and is passed on unchanged.
                if (err2 == null)
                {
                    val = (MachineMode)val2;
                }
            }
            catch (Exception ex)
            {
                return (val, ex.Message);
            }

            return (val, err2);
        }

        public static (MachineStateType Result, string Error) GetMachineStateTypeResultValue(this Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, string fieldName)
        {
            MachineStateType val = MachineStateType.Undefined;
            (int val2, string err2) = eventInfo.GetIntResultValue(fieldName);
            try
            {
                // Same rule as the machine mode reader: an error keeps Undefined, otherwise the
                // integer is cast unchecked.
                if (err2 == null)
                {
                    val = (MachineStateType)val2;
                }
            }
            catch (Exception ex)
            {
                return (val, ex.Message);
            }

            return (val, err2);
        }

        public static (MachineProgramStatus Result, string Error) GetMachineProgramStatusResultValue(this Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, string fieldName)
        {
            MachineProgramStatus val = MachineProgramStatus.Undefined;
            (int val2, string err2) = eventInfo.GetIntResultValue(fieldName);
            try
            {
                if (err2 == null)
                {
                    val = (MachineProgramStatus)val2;
                }
            }
            catch (Exception ex)
            {
                return (val, ex.Message);
            }

            return (val, err2);
        }

        private static (object Result, string Error) GetNullObjectResultValue(this Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, string fieldName)
        {
            object val = null;
            // An event that carries an error is treated as having no fields, and that error is not
            // passed back.
            if (!string.IsNullOrEmpty(eventInfo.Error))
                return (null, null);

            // Names and Values are parallel arrays; a duplicate name resolves to its first
            // occurrence, and an absent one gives -1.
            int index = Array.IndexOf(eventInfo.Names, fieldName);

            if (index <= -1)
                return (null, null);

            var value = ((Object?[])eventInfo.Values!)[index];


            // Unwrapping happens before the Exception test, so an Exception held inside a
            // StatefullValue is also reported as an error.
            if (value is StatefullValue statefullValue)
            {
                value = statefullValue.GetUnderlyingValue();
            }

            if (value is Exception exc)
                return (null, exc.Message);

            val = value;

            return (val, null);
        }
    }
