/*
 * XAML one-way binding converters: one compares a bound drive letter with TargetDrive and yields a
 * boolean, and the other turns a boolean flag into a red brush or into null.
 */
using Microsoft.UI.Xaml.Data;
using System;

namespace CyraTra.App.Converters
{
    public class DriveMatchConverter : IValueConverter
    {
        public string? TargetDrive { get; set; }

        public bool Invert { get; set; }

        public object? Convert(object value, Type targetType, object parameter, string language)
        {
            // A value that is not a string becomes null, so it counts as a match only when
            // TargetDrive is also null.
            string? driveLetter = value as string;

            // Without Invert, true means the drive differs: "C:" against a TargetDrive of "C:"
            // gives false, and setting Invert turns that into true.
            if (Invert == true)
            {
                return driveLetter == TargetDrive;
            }

            return driveLetter != TargetDrive;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }

    public class SizeForegroundConverter : IValueConverter
    {
        public object? Convert(object value, Type targetType, object parameter, string language)
        {
            if ((bool)value == true)
            {
                return new Microsoft.UI.Xaml.Media.SolidColorBrush(Microsoft.UI.Colors.Red);
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
