// Stand-in for the WPF.Themes library's ThemeManager. It holds a few plain themes, each a
// resource dictionary of system brushes, and swaps them into the application's resources.
using System.Windows;
using System.Windows.Media;

namespace WPF.Themes
{
    public static class ThemeManager
    {
        private static readonly string[] names = { "Light", "Dark", "Blue" };
        private static readonly Color[][] colors =
        {
            new[] { Colors.White, Colors.Gainsboro, Colors.Black },
            new[] { Color.FromRgb(0x30, 0x30, 0x30), Color.FromRgb(0x50, 0x50, 0x50), Colors.White },
            new[] { Colors.AliceBlue, Colors.LightSteelBlue, Colors.Navy },
        };

        public static string[] GetThemes()
        {
            return (string[])names.Clone();
        }

        /// <summary>
        /// Replaces the application's merged dictionaries with the named theme's. An empty or
        /// unknown name leaves them as they are.
        /// </summary>
        public static void ApplyTheme(Application app, string theme)
        {
            int index = System.Array.IndexOf(names, theme);
            if (app == null || index < 0) return;

            ResourceDictionary dictionary = new ResourceDictionary();
            dictionary[SystemColors.WindowBrushKey] = new SolidColorBrush(colors[index][0]);
            dictionary[SystemColors.ControlBrushKey] = new SolidColorBrush(colors[index][1]);
            dictionary[SystemColors.WindowTextBrushKey] = new SolidColorBrush(colors[index][2]);
            dictionary[SystemColors.ControlTextBrushKey] = new SolidColorBrush(colors[index][2]);

            app.Resources.MergedDictionaries.Clear();
            app.Resources.MergedDictionaries.Add(dictionary);
        }
    }
}
