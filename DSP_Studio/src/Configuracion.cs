/*
 * Holds the program's settings and its interface texts. Load reads each value from its own element
 * of the settings XML, or from a per-value default, then passes loc to its Localizacion, which
 * loads that language's table. Save writes the same elements back. Localizacion finds the
 * available languages under lang/ when it is built, answers Text lookups from the loaded table,
 * and collects the keys it could not translate for Save_New.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace DSP_Studio
{
    /// <summary>
    /// Settings of DSP Studio. Load reads them from Configuracion.xml in the user's application-data
    /// folder (DSPStudio\), or sets the defaults when there is no such file yet; Save writes them.
    /// </summary>
    public class Configuracion
    {
        public bool unique;
        public bool splash;
        public bool debug;
        public int Manufacturer;
        public string loc;
        public string Path;
        public string DataPath;
        public bool Modo_Fast;
        public int asistente;
        public string lastproject;
        public bool modificado;
        public int Grid;
        public bool ModoGrid;
        public bool allPass;
        public bool net_auto;
        public string net_ip_start;
        public string net_ip_end;
        public int net_socket;
        public int jtimeout;
        /// <summary>
        /// Built together with the settings, so the language folders are scanned once here; Load
        /// later only switches the active table.
        /// </summary>
        public Localizacion Localize = new Localizacion();

        public static string Folder
        {
            // Per-user folder that holds Configuracion.xml and the new_ files written by Save_New.
            get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DSPStudio"); }
        }

        private static string File_Config
        {
            get { return System.IO.Path.Combine(Folder, "Configuracion.xml"); }
        }

        public void Load()
        {
            XElement x = null;
            // A missing file or one that fails to parse leaves x null, and every value below then
            // takes its default.
            if (File.Exists(File_Config))
            {
                try { x = XElement.Load(File_Config); }
                catch (Exception) { x = null; }
            }
            // Returns the value of the child element named n, or d when the file or that element
            // is absent; an element that is present but empty gives an empty string, not the
            // default.
            Func<string, string, string> get = (n, d) => x != null && x.Element(n) != null ? x.Element(n).Value : d;
            // Save writes booleans as "true"/"false"; Convert.ToBoolean ignores case, so they read
            // back the same as these "True"/"False" defaults.
            unique = Convert.ToBoolean(get("unique", "False"));
            splash = Convert.ToBoolean(get("splash", "True"));
            Manufacturer = Convert.ToInt32(get("Manufacturer", "0"));
            loc = get("loc", Localize.Translation.BaseLoc);
            Path = get("Path", "");
            DataPath = get("DataPath", "data/");
            Modo_Fast = Convert.ToBoolean(get("Modo_Fast", "False"));
            asistente = Convert.ToInt32(get("asistente", "2"));
            lastproject = get("lastproject", "");
            Grid = Convert.ToInt32(get("Grid", "16"));
            ModoGrid = Convert.ToBoolean(get("ModoGrid", "False"));
            allPass = Convert.ToBoolean(get("allPass", "False"));
            net_auto = Convert.ToBoolean(get("net_auto", "True"));
            net_ip_start = get("net_ip_start", "127.0.0.1");
            net_ip_end = get("net_ip_end", "127.0.0.254");
            net_socket = Convert.ToInt32(get("net_socket", "1984"));
            jtimeout = Convert.ToInt32(get("jtimeout", "250"));
            // Freshly loaded settings count as unmodified; Save does not write this flag.
            modificado = false;
            // Setting Localize loads the table for loc, so Text is ready as soon as Load returns.
            Localize.Localize = loc;
        }

        public void Save()
        {
            // XElement.Save needs the folder to exist; CreateDirectory does nothing if it is
            // already there.
            Directory.CreateDirectory(Folder);
            // The whole file is rewritten each time, one element per saved field, with the same
            // names that Load reads.
            new XElement("Configuracion",
                new XElement("unique", unique), new XElement("splash", splash),
                new XElement("Manufacturer", Manufacturer), new XElement("loc", loc),
                new XElement("Path", Path), new XElement("DataPath", DataPath),
                new XElement("Modo_Fast", Modo_Fast), new XElement("asistente", asistente),
                new XElement("lastproject", lastproject), new XElement("Grid", Grid),
                new XElement("ModoGrid", ModoGrid), new XElement("allPass", allPass),
                new XElement("net_auto", net_auto), new XElement("net_ip_start", net_ip_start),
                new XElement("net_ip_end", net_ip_end), new XElement("net_socket", net_socket),
                new XElement("jtimeout", jtimeout)
                ).Save(File_Config);
        }
    }

    /// <summary>
    /// Texts of the interface. The keys are the Spanish texts of the code (BaseLoc); each other
    /// language has a table Path + code + "/texts.txt" beside the program, UTF-8, one
    /// "key TAB translation" a line. Text gives the key itself where there is no translation, and
    /// keeps such keys for Save_New.
    /// </summary>
    public class Localizacion
    {
        public class Traduccion
        {
            /// <summary>
            /// Code of the language the keys are written in; it has no table of its own.
            /// </summary>
            public string BaseLoc = "esES";
            public string[] Locs = new string[0];
        }

        public string Path = "lang/";
        public Traduccion Translation = new Traduccion();
        private string localize = "esES";
        private Dictionary<string, string> table = new Dictionary<string, string>();
        private List<string> nuevas = new List<string>();

        public Localizacion()
        {
            // Each subfolder of lang/ beside the program that holds a texts.txt becomes a
            // selectable code, except BaseLoc; the codes are sorted by name.
            var dir = Local(Path);
            var locs = new List<string>();
            if (Directory.Exists(dir))
            {
                foreach (var d in Directory.GetDirectories(dir))
                {
                    var code = System.IO.Path.GetFileName(d);
                    if (code != Translation.BaseLoc && File.Exists(System.IO.Path.Combine(d, "texts.txt"))) locs.Add(code);
                }
            }
            locs.Sort();
            Translation.Locs = locs.ToArray();
        }

        private static string Local(string rel)
        {
            // Backslashes become the platform separator, so a relative path written either way
            // resolves under the program folder.
            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, rel.Replace('\\', System.IO.Path.DirectorySeparatorChar));
        }

        public string Localize
        {
            get { return localize; }
            set
            {
                localize = value;
                // The table is cleared first, so the base language, or a code without texts.txt,
                // leaves it empty and Text returns every key unchanged.
                table = new Dictionary<string, string>();
                var file = Local(Path + value + "/texts.txt");
                if (value == Translation.BaseLoc || !File.Exists(file)) return;
                foreach (var line in File.ReadAllLines(file))
                {
                    var tab = line.IndexOf('\t');
                    // Splits at the first tab only, so a translation may contain further tabs. tab
                    // > 0 skips an empty key and tab < Length - 1 skips an empty translation, so a
                    // line "key\t" adds nothing. A later line with the same key replaces the
                    // earlier one.
                    if (tab > 0 && tab < line.Length - 1) table[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
        }

        public string Text(string key)
        {
            string t;
            if (table.TryGetValue(key, out t)) return t;
            // Only keys missed in a non-base language are recorded, each one once.
            if (localize != Translation.BaseLoc && !nuevas.Contains(key)) nuevas.Add(key);
            return key;
        }

        /// <summary>
        /// Writes the keys met without a translation to new_(code).txt in the settings folder, in
        /// the table's form with the translation left empty.
        /// </summary>
        public void Save_New()
        {
            Directory.CreateDirectory(Configuracion.Folder);
            var lines = new List<string>();
            // Writes lines of the form "key\t", which Localize skips until a translation is typed
            // after the tab; each call overwrites the file.
            foreach (var k in nuevas) lines.Add(k + "\t");
            File.WriteAllLines(System.IO.Path.Combine(Configuracion.Folder, "new_" + localize + ".txt"), lines);
        }
    }
}
