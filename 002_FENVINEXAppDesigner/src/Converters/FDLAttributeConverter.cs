using System;
using System.Collections.Generic;
using FENVINEX.DataTypes;
using System.Windows;
using System.Windows.Controls;

namespace FENVINEX.AppDesigner.Converters
{
    public static class FDLAttributeConverter
    {
        public static double ToDouble(Dictionary<string, FDLAttribute> attributes, string name, double defaultValue)
        {
            if (attributes.ContainsKey(name)) return ToDouble(attributes[name], defaultValue);
            return defaultValue;
        }

        public static double ToDouble(FDLAttribute attribute, double defaultValue)
        {
            // Any exception from the conversion, such as a FormatException for non-numeric text,
            // yields the default.
            try
            {
                return Convert.ToDouble(attribute.Value);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Only Left and Top of the returned Thickness are set. For "Position" = "10,20" the result
        /// is Left 10, Top 20. "10" gives Left 10 and Top from defaultTop, and "x,20" gives
        /// defaultLeft and Top 20.
        /// </summary>
        public static Thickness ToPosition(Dictionary<string, FDLAttribute> attributes, double defaultLeft, double defaultTop)
        {
            Thickness position = new Thickness();

            if (attributes.ContainsKey("Position"))
            {
                var pos = attributes["Position"].Value;
                // Empty pieces are kept, so "10," yields an empty second piece that fails to parse
                // and falls back to the default.
                var values = pos.Split(new string[] { ",", }, StringSplitOptions.None);
                position.Left = ToDouble(values[0], defaultLeft);
                if (values.Length > 1) position.Top = ToDouble(values[1], defaultTop);
                else position.Top = defaultTop;
            }
            else
            {
                position.Left = defaultLeft;
                position.Top = defaultTop;
            }

            return position;
        }

        /// <summary>
        /// Writes Width and Height straight onto the Border using the same comma rule as
        /// ToPosition; for "Size" = "120,40" the border becomes 120 by 40.
        /// </summary>
        public static void SetSize(Dictionary<string, FDLAttribute> attributes, Border control, double defaultWidth, double defaultHeight)
        {
            if (attributes.ContainsKey("Size"))
            {
                var size = attributes["Size"].Value;
                var values = size.Split(new string[] { ",", }, StringSplitOptions.None);
                control.Width = ToDouble(values[0], defaultWidth);
                if (values.Length > 1) control.Height = ToDouble(values[1], defaultHeight);
                else control.Height = defaultHeight;
            }
            else
            {
                control.Width = defaultWidth;
                control.Height = defaultHeight;
            }
        }

        /// <summary>
        /// Parsed with the current culture. A null string converts to 0 rather than to
        /// defaultValue, while empty or non-numeric text throws and returns defaultValue.
        /// </summary>
        public static double ToDouble(string valueString, double defaultValue)
        {
            try
            {
                return Convert.ToDouble(valueString);
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
