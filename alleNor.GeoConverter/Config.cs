/*
 * Holds the program's settings and the set of coordinate and datum converter modules, all reached
 * through the single instance I. Building that instance scans the library assembly that holds
 * UTMREF, plus any assemblies listed in the externalModules section. It creates each converter
 * type through a parameterless constructor and indexes the results by display name and by class
 * name. The saved VisibleConverters entry is then resolved against those indexes, and names that
 * match nothing become ErrorConverter placeholders. Writes go straight to the exe configuration
 * file, unless BeginSave has opened one shared configuration; then they wait until EndSave saves
 * it and reloads appSettings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using alleNor.Common.Forms;
using alleNor.GeoConv;
using alleNor.GeoConv.Datums;
using alleNor.GeoConverter.Properties;

namespace alleNor.GeoConverter;

public class Config
{
    /// <summary>
    /// Created by the static initializer, so the module scan in the constructor runs once, on first
    /// use of Config.
    /// </summary>
    public static readonly Config I = new();

    private const string VISIBLE_CONVERTERS_KEY = "VisibleConverters";
    /// <summary>
    /// Non-null only between BeginSave and EndSave; while set, the indexer and VisibleConverters
    /// write into it and leave saving to EndSave.
    /// </summary>
    private Configuration _cfg;

    /// <summary>
    /// Each entry pairs the saved entry text, or the class name on a first start, with the
    /// coordinate converter and datum it resolved to.
    /// </summary>
    private List<KeyValuePair<string, KeyValuePair<ICoordinateSystemConverter, IDatumConverter>>> _visibleConverters;

    /// <summary>
    /// Without it the runtime may create I before the first use, outside the caller's error
    /// handling, e.g. while compiling a method that reads it.
    /// </summary>
    static Config()
    {
    }

    private Config()
    {
        LoadModules();
    }


    /// <summary>
    /// Keyed by each module's Name; a later module with the same Name overwrites an earlier one.
    /// </summary>
    public Dictionary<string, ICoordinateSystemConverter> AvailableConverters { get; private set; }
    public Dictionary<string, IDatumConverter> AvailableDatums { get; private set; }

    public string this[Keys key]
    {
        get => this[key.ToString()];
        set => this[key.ToString()] = value;
    }

    public string this[string key]
    {
        // Reads come from ConfigurationManager's loaded copy, which is why saves are followed by
        // RefreshAppSettings.
        get => ConfigurationManager.AppSettings[key];
        set
        {
            var cfg = _cfg ?? ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (cfg.AppSettings.Settings[key] == null) cfg.AppSettings.Settings.Add(key, value);
            else cfg.AppSettings.Settings[key].Value = value;

            // Inside a BeginSave/EndSave batch, saving and refreshing are left to EndSave.
            if (_cfg == null)
            {
                cfg.Save(ConfigurationSaveMode.Modified);
                RefreshAppSettings();
            }
        }
    }

    /// <summary>
    /// Makes the next read of appSettings load the saved file. Mono's RefreshSection does nothing,
    /// so there the configuration that its configuration system keeps is dropped too.
    /// </summary>
    private static void RefreshAppSettings()
    {
        ConfigurationManager.RefreshSection("appSettings");
        // If either private field does not exist, the null-conditional calls skip the rest, and
        // only RefreshSection takes effect.
        var system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
        system?.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(system, null);
    }

    public void BeginSave()
    {
        // Opens one configuration that later setters write into until EndSave saves it.
        _cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
    }

    public void EndSave()
    {
        // A second EndSave throws as well, because the first one clears _cfg.
        if (_cfg == null) throw new ArgumentException($"{nameof(EndSave)} must not be called before {nameof(BeginSave)}.");

        _cfg.Save(ConfigurationSaveMode.Modified);
        _cfg = null;
        RefreshAppSettings();
    }

    public List<KeyValuePair<string, KeyValuePair<ICoordinateSystemConverter, IDatumConverter>>> VisibleConverters
    {
        get => _visibleConverters;
        set
        {
            // Each entry is saved as "CoordinateClassName:DatumClassName", e.g. "UTMREF:WGS84",
            // joined by commas. A placeholder is saved as the class it stands for, and one that is
            // its own datum without a datum part, so the entry finds its module once it loads. A
            // null or empty list removes the key, so the next start shows all converters again.
            _visibleConverters = value;

            var cfg = _cfg ?? ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var cfgSettings = cfg.AppSettings.Settings;
            // Removed first, so the key is written fresh, or stays absent for an empty list.
            cfgSettings.Remove(VISIBLE_CONVERTERS_KEY);
            if (value != null && value.Count > 0)
                cfgSettings.Add(VISIBLE_CONVERTERS_KEY,
                                value.Select(x => ClassName(x.Value.Key) + (ReferenceEquals(x.Value.Key, x.Value.Value) ? "" : ":" + ClassName(x.Value.Value))).ToString(","));

            // Saved at once only outside a BeginSave batch.
            if (_cfg == null) cfg.Save(ConfigurationSaveMode.Modified);
        }
    }

    /// <summary>
    /// A placeholder reports the class name it was created for, not its own type name
    /// ErrorConverter.
    /// </summary>
    private static string ClassName(object module) => module is ErrorConverter ec ? ec.ClassName : module.GetType().Name;

    private void LoadModules()
    {
        var modules = new Modules();

        var assemblies = new List<Assembly>
        {
            typeof(UTMREF).Assembly
        };
        // Each value in the section is an assembly name passed to Assembly.Load; a failure shows
        // an error dialog, and the remaining names are still tried.
        if (ConfigurationManager.GetSection("externalModules") is System.Collections.Specialized.NameValueCollection
            externalModules)
            for (var i = 0; i < externalModules.Count; i++)
                try
                {
                    assemblies.Add(Assembly.Load(externalModules[i]));
                }
                catch (Exception e)
                {
                    ErrorDialog.Show(string.Format(Resources.CouldNotLoadAssembly_1, externalModules[i]), e);
                }

        foreach (var assembly in assemblies)
        {
            // Types without a public parameterless constructor come back null and are dropped;
            // constructors that throw yield ErrorConverter placeholders instead.
            foreach (var csc in from x in assembly.GetTypes()
                                where typeof(ICoordinateSystemConverter).IsAssignableFrom(x)
                                select GetInstance<ICoordinateSystemConverter>(x)
                                into x
                                where x != null
                                select x)
            {
                // A placeholder is indexed under the failing type's name, so a saved entry naming
                // that class still finds it.
                modules.modulesByName[csc.Name] = csc;
                if (csc is ErrorConverter ec)
                    modules.modulesByClassName[ec.ClassName] = csc;
                else
                    modules.modulesByClassName[csc.GetType().Name] = csc;
            }

            foreach (var dc in from x in assembly.GetTypes()
                               where typeof(IDatumConverter).IsAssignableFrom(x)
                               select GetInstance<IDatumConverter>(x)
                               into x
                               where x != null
                               select x)
            {
                modules.datumByName[dc.Name] = dc;
                if (dc is ErrorConverter ec)
                    modules.datumByClassName[ec.ClassName] = dc;
                else
                    modules.datumByClassName[dc.GetType().Name] = dc;
            }
        }

        // Only the Name indexes are kept; the class-name indexes exist only while loading.
        AvailableConverters = modules.modulesByName;
        AvailableDatums = modules.datumByName;

        var converters = ConfigurationManager.AppSettings[VISIBLE_CONVERTERS_KEY];
        // With nothing saved, every coordinate converter is shown with its own default datum,
        // keyed by class name.
        if (string.IsNullOrEmpty(converters))
            _visibleConverters = modules.modulesByClassName
                                        .Select(x =>
                                                    new KeyValuePair<string, KeyValuePair<ICoordinateSystemConverter, IDatumConverter>>(x.Key,
                                                     new KeyValuePair<ICoordinateSystemConverter, IDatumConverter>(x.Value,
                                                      x.Value.DefaultDatum))).ToList();
        else
            _visibleConverters = converters
                                .Split(',')
                                .Select(x => x.Trim())
                                .Where(x => x != "")
                                .Select(x => new KeyValuePair<string, KeyValuePair<ICoordinateSystemConverter, IDatumConverter>>(x, GetModule(x, modules)))
                                .ToList();
    }

    private static KeyValuePair<ICoordinateSystemConverter, IDatumConverter> GetModule(string module, Modules modules)
    {
        // Anything after a second colon is ignored; "A:B:C" resolves A with datum B.
        var parts = module.Split(':');

        module = parts[0];
        ICoordinateSystemConverter csc = null;

        // Class names are tried before display names.
        modules.modulesByClassName.TryGetValue(module, out csc);
        if (csc == null) modules.modulesByName.TryGetValue(module, out csc);
        // An unmatched name becomes a placeholder whose class name is that same text, so saving it
        // back writes the entry unchanged.
        csc ??= new ErrorConverter(module, module, $"{Resources.CouldNotLoadModule} {string.Format(Resources.ModuleNotFound_1, module)}");
        // Without a datum part the default datum is used; a placeholder's default is itself, which
        // VisibleConverters writes back without a ":" part.
        if (parts.Length == 1)
            return new KeyValuePair<ICoordinateSystemConverter, IDatumConverter>(csc, csc.DefaultDatum);

        var datumName = parts[1];
        modules.datumByClassName.TryGetValue(datumName, out IDatumConverter dc);
        if (dc == null) modules.datumByName.TryGetValue(datumName, out dc);
        // The two-argument constructor makes the datum placeholder's Name the message itself.
        dc ??= new ErrorConverter(datumName, $"{Resources.CouldNotLoadModule} {string.Format(Resources.DatumNotFound_1, datumName)}");

        return new KeyValuePair<ICoordinateSystemConverter, IDatumConverter>(csc, dc);
    }

    public enum Keys
    {
        BrowserPath
    }


    /// <summary>
    /// Lookup tables that exist only while LoadModules runs; the two class-name tables are used
    /// only to resolve saved entries.
    /// </summary>
    private class Modules
    {
        public readonly Dictionary<string, IDatumConverter> datumByClassName = new();
        public readonly Dictionary<string, IDatumConverter> datumByName = new();
        public readonly Dictionary<string, ICoordinateSystemConverter> modulesByClassName = new();
        public readonly Dictionary<string, ICoordinateSystemConverter> modulesByName = new();
    }

    /// <summary>
    /// Returns null when the type has no public parameterless constructor, or when the created
    /// object is not a T; exceptions from constructing it become placeholders.
    /// </summary>
    internal static T GetInstance<T>(Type type) where T : class
    {
        try
        {
            return type.GetConstructor(Type.EmptyTypes)?.Invoke(null) as T;
        }
        catch (Exception e)
        {
            var errorMessage =
                $"{string.Format(Resources.CouldNotLoadModule_1, type.FullName)} {e.GetMessage(" --> ")}";
            // Datum types get the two-argument placeholder, so the error text shows as the datum's
            // name.
            if (typeof(IDatumConverter).IsAssignableFrom(type)) return new ErrorConverter(type.Name, errorMessage) as T;
            return new ErrorConverter(type.Name, type.Name, errorMessage) as T;
        }
    }
}
