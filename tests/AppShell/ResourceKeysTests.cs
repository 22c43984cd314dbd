using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Tests.AppShell
{
    /// <summary>
    /// Every resource key that the code and XAML of SearchPictureTool_WPF and of DesktopWidget_WPF's
    /// views (shown in SearchPictureTool_WPF) look up is defined in a dictionary that
    /// SearchPictureTool_WPF's app.xaml merges, or in the XAML file that uses it; every key that
    /// ScreenSaver_WPF looks up is defined in ScreenSaver_WPF's own XAML. The files are read as text
    /// and XML.
    /// </summary>
    public class ResourceKeysTests
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly Regex CsLookup = new Regex(@"(?:FindResource|TryFindResource|GetResource|GetResourceObj|GetIcon|GetDrawingImageResource|FindColorInResource)\(\s*""([^""]+)""\s*\)|Resources\[\s*""([^""]+)""\s*\]");
        private static readonly Regex XamlLookup = new Regex(@"\{(?:StaticResource|DynamicResource)\s+(?:ResourceKey=)?([^}\s,]+)\s*\}");

        [Fact]
        public void EveryLookedUpKeyIsDefined()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "SearchPictureTool.sln"))) root = Path.GetDirectoryName(root);
            string src = Path.Combine(root, "SearchPictureTool_WPF", "src");
            var appKeys = new HashSet<string>();
            var sources = new List<string>();
            var missing = new List<string>();
            Collect(root, Path.Combine(src, "app.xaml"), appKeys, sources, missing);

            // Utils.ChooseTheme / ChooseLanguage find their dictionaries by these Source strings.
            var themes = Regex.Matches(File.ReadAllText(Path.Combine(src, "Resource", "ThemeConstants.cs")), @"themeName = ""(\w+)""")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            missing.AddRange(themes.Select(t => $@"Resource\Themes\ThemeResource-{t}.xaml").Append(@"Resource\StringResource.zh-CN.xaml")
                .Where(s => !sources.Contains(s)).Select(s => "merged dictionary " + s));

            // Computed keys with their known values: the theme names, LocalResType, MainPage's two entrance titles.
            missing.AddRange(themes.Select(t => "ic_svg_path_vip_empty_icon_" + t)
                .Concat(new[] { "IMAGE", "LIVE" }.Select(t => "Attachment_Filter_Local_Res_" + t))
                .Concat(new[] { "一键换壁纸", "使用教程" }.Select(t => "ic_svg_" + t))
                .Where(k => !appKeys.Contains(k)));

            // SCR.exe never loads SearchPictureTool_WPF's app.xaml.
            string saverSrc = Path.Combine(root, "ScreenSaver_WPF", "src");
            var saverKeys = new HashSet<string>(Directory.EnumerateFiles(saverSrc, "*.xaml", SearchOption.AllDirectories).SelectMany(XKeys));
            var files = new[] { (dir: src, keys: appKeys), (dir: Path.Combine(root, "DesktopWidget_WPF", "src", "View"), keys: appKeys), (dir: saverSrc, keys: saverKeys) }
                .SelectMany(d => Directory.EnumerateFiles(d.dir, "*.*", SearchOption.AllDirectories).Select(f => (file: f, d.keys)))
                .Where(f => (f.file.EndsWith(".cs") || f.file.EndsWith(".xaml")) && !f.file.EndsWith("MainWindow_Old.g.cs"));
            foreach (var (file, keys) in files)
            {
                bool isCs = file.EndsWith(".cs");
                string xaml = isCs ? file.Substring(0, file.Length - 3) : file; // X.xaml.cs -> X.xaml
                bool hasXaml = xaml.EndsWith(".xaml") && File.Exists(xaml);
                var localKeys = hasXaml ? new HashSet<string>(XKeys(xaml)) : new HashSet<string>();
                string text = File.ReadAllText(file);
                foreach (Match m in (isCs ? CsLookup : XamlLookup).Matches(text))
                {
                    string key = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
                    string line = text.Substring(text.LastIndexOf('\n', m.Index) + 1).Split('\n')[0];
                    // A storyboard belongs to its own view; one whose XAML isn't written yet is left to that view.
                    if (keys.Contains(key) || localKeys.Contains(key) || (isCs && !hasXaml && line.Contains("Storyboard"))) continue;
                    missing.Add($"{key} ({file.Substring(root.Length)})");
                }
            }
            Assert.True(missing.Count == 0, "Not defined: " + string.Join(", ", missing.Distinct()));
        }

        private static IEnumerable<string> XKeys(string xaml) =>
            Regex.Matches(File.ReadAllText(xaml), @"x:Key=""([^""]+)""").Cast<Match>().Select(m => m.Groups[1].Value);

        /// <summary>Adds the keys of a dictionary file and, recursively, of the dictionaries it merges.</summary>
        private static void Collect(string root, string file, HashSet<string> keys, List<string> sources, List<string> missing)
        {
            if (!File.Exists(file)) { missing.Add("dictionary file " + file); return; }
            XDocument doc = XDocument.Load(file);
            keys.UnionWith(doc.Descendants().Attributes(X + "Key").Select(a => a.Value));
            foreach (string source in doc.Descendants().Where(e => e.Name.LocalName == "ResourceDictionary")
                .Select(e => (string)e.Attribute("Source")).Where(s => s != null))
            {
                sources.Add(source);
                // "pack://application:,,,/Assembly;component/path" is read from the folder of Assembly.csproj.
                Match pack = Regex.Match(source, @"^(?:pack://application:,,,)?/([\w.]+);component/(.+)$");
                string dir = pack.Success
                    ? Path.GetDirectoryName(Directory.GetFiles(root, pack.Groups[1].Value + ".csproj", SearchOption.AllDirectories).FirstOrDefault() ?? Path.Combine(root, pack.Groups[1].Value, "_"))
                    : Path.GetDirectoryName(file);
                string path = Path.Combine(dir, pack.Success ? pack.Groups[2].Value : source);
                Collect(root, path.Replace('\\', Path.DirectorySeparatorChar), keys, sources, missing);
            }
        }
    }
}
