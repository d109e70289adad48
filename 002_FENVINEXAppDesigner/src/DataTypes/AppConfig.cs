/*
 * Holds the application's settings as name-to-text pairs and offers typed getters and setters over
 * them. Any read or write of a name not supplied to the constructor throws
 * ArgumentOutOfRangeException, so the set of keys is fixed at construction. Setting text that
 * differs from the stored value raises PropertyChanged with the setting's name, which lets a
 * listener save the change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace FENVINEX.AppDesigner.DataTypes
{
    public class AppConfig : INotifyPropertyChanged
    {
        /// <summary>
        /// Points to the most recently constructed AppConfig, because each constructor overwrites
        /// it; code that reads settings through Instance needs one to have been built first.
        /// </summary>
        public static AppConfig Instance = null;
        private Dictionary<string, string> _ConfigValues;

        public event PropertyChangedEventHandler PropertyChanged;

        public AppConfig(Dictionary<string, string> configValues)
        {
            AppConfig.Instance = this;
            _ConfigValues = configValues;
        }

        public string GetValueAsString(string parameter)
        {
            if (_ConfigValues.ContainsKey(parameter))
                return _ConfigValues[parameter];
            throw new ArgumentOutOfRangeException("name", "AppConfig: Unknown config name '" + parameter + "'");
        }

        public bool GetValueAsBoolean(string parameter)
        {
            return bool.Parse(GetValueAsString(parameter));
        }

        public int GetValueAsInt(string parameter)
        {
            return int.Parse(GetValueAsString(parameter));
        }

        /// <summary>
        /// Doubles are stored as hundredths: a stored "125" reads back as 1.25.
        /// </summary>
        public double GetValueAsDouble(string parameter)
        {
            return double.Parse(GetValueAsString(parameter)) / 100.0;
        }

        public void SetValue(string parameter, string value)
        {
            // Equal text is skipped, so PropertyChanged fires only on a real change; setting a
            // bool stored as "True" to true again raises nothing.
            if (_ConfigValues.ContainsKey(parameter))
            {
                string current = _ConfigValues[parameter];
                if (current != value)
                {
                    _ConfigValues[parameter] = value;
                    NotifyPropertyChanged(parameter);
                }
            }
            else throw new ArgumentOutOfRangeException("name", "AppConfig: Unknown config name '" + parameter + "'");
        }

        public void SetValue(string parameter, bool value)
        {
            SetValue(parameter, value.ToString());
        }

        public void SetValue(string parameter, int value)
        {
            SetValue(parameter, value.ToString());
        }

        /// <summary>
        /// Inverse of GetValueAsDouble: 1.25 is saved as "125", and 1.234 rounds to "123", which
        /// reads back as 1.23.
        /// </summary>
        public void SetValue(string parameter, double value)
        {
            SetValue(parameter, (value * 100.0).ToString("F0"));
        }

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
