/*
 * Packs the ship, unlocks, settings and achievements into one serializable bundle for cloud saves.
 * GetCurrentDataBundle references the live shared instances, and SerializeBundle turns a bundle
 * into bytes with BinaryFormatter. DeserializeBundle turns bytes back while a binder limits which
 * types may be created. MergeData applies a loaded bundle by combining unlocks and replacing the
 * other parts, then saves.
 */
using System;

namespace _Scripts {
    [Serializable]
    public class CloudDataBundle
    {
        public Ship ship;
        public Unlocks unlocks;
        public GSettings gSettings;
        public AchievementTracking achievementTracking;
        public static bool MergeData(CloudDataBundle bundle)
        {
            // A null bundle, such as the result of a failed deserialize, leaves local data
            // untouched.
            if (bundle == null)
            {
                return false;
            }

            // Unlocks are unioned so items unlocked only on this device survive; local {Red} plus
            // cloud {Red, Explorer} gives {Red, Explorer}.
            for (var index = 0; index < bundle.unlocks.unlockedItems.Count; ++index)
            {
                if (!Unlocks.instance.unlockedItems.Contains(bundle.unlocks.unlockedItems[index]))
                  Unlocks.instance.unlockedItems.Add(bundle.unlocks.unlockedItems[index]);
            }
            // Settings, ship and achievements are replaced wholesale by the cloud copies rather
            // than merged.
            GSettings.instance = bundle.gSettings;
            Ship.instance = bundle.ship;
            AchievementTracking.instance = bundle.achievementTracking;
            // Set after the replacement so any merged cloud data leaves automatic login on and
            // GPMessageShown set.
            GSettings.instance.GPMessageShown = true;
            GSettings.instance.GPlayLoginAutomatically = true;
            SaveAndLoad.SaveAll();
            return true;
        }
        
        /// <summary>
        /// The bundle points at the live instances, so serializing it right away captures current
        /// state.
        /// </summary>
        public static CloudDataBundle GetCurrentDataBundle()
        {
            return new CloudDataBundle() {
                ship = Ship.instance,
                unlocks = Unlocks.instance,
                gSettings = GSettings.instance,
                achievementTracking = AchievementTracking.instance
            };
        }

        public static byte[] SerializeBundle(CloudDataBundle bundle)
        {
            var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            using (var memoryStream = new System.IO.MemoryStream())
            {
                binaryFormatter.Serialize(memoryStream, bundle);
                return memoryStream.ToArray();
            }
        }

        public static CloudDataBundle DeserializeBundle(byte[] data)
        {
            // Null or empty data yields null, which MergeData treats as nothing to merge.
            if (data == null || data.Length == 0)
            {
                UnityEngine.Debug.Log("Empty/Null byte array provided");
                return null;
            }

            using(var memoryStream = new System.IO.MemoryStream(data))
            {
                try
                {
                    var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    binaryFormatter.Binder = new BundleTypeBinder();
                    // Any failure here, including a type the binder rejects, is logged below and
                    // yields null.
                    return (CloudDataBundle)binaryFormatter.Deserialize(memoryStream);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError("Deserialization Error on CloudDataBundle: " + ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Throws for any type outside the allow list, which aborts deserialization.
        /// </summary>
        private sealed class BundleTypeBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsAllowed(type))
                    throw new System.Runtime.Serialization.SerializationException("Type not allowed in CloudDataBundle: " + typeName);
                return type;
            }

            private static bool IsAllowed(Type type)
            {
                // Arrays pass only if their element type does; string[] passes, while an array of
                // delegates does not.
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (typeof(Delegate).IsAssignableFrom(type))
                    return false;
                // Types from this game's own assembly, primitives, enums, string and a few
                // standard value types pass.
                if (type.Assembly == typeof(CloudDataBundle).Assembly || type.IsPrimitive || type.IsEnum
                    || type == typeof(string) || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(decimal))
                    return true;
                // Generic collections such as List<string> pass only when every type argument
                // passes as well.
                if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
                {
                    foreach (var argument in type.GetGenericArguments())
                    {
                        if (!IsAllowed(argument))
                            return false;
                    }
                    return true;
                }
                return false;
            }
        }
    }
}
