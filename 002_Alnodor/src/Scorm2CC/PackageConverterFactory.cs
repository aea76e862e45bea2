/*
 * Supplies one shared factory that creates zip-utility and package-converter objects from a class
 * name by reflection. The first read of Instance builds the factory under a lock. The constructor
 * fixes the assembly that CreateZipUtils and CreatePackageConverter search for the named type.
 * Both methods throw when no type of that name is found there.
 */
using System;
using System.Reflection;
using System.Threading;

using Alnodor.Util;
using Alnodor.Xml;

namespace Alnodor.Scorm2CC
{
    public class PackageConverterFactory
    {
        public const string PACKAGE_CONVERTER_IMPL_KEY
            = "packageConverterImplementation";

        public const string ZIP_UTILS_IMPL_KEY
            = "zipUtilsImplementation";
        
        private Assembly converterAssembly;

        private static object syncRoot = new Object(); 
        /// <summary>
        /// Volatile so that a thread that sees a non-null instance in the unlocked check also sees
        /// a fully built factory.
        /// </summary>
        private static volatile PackageConverterFactory instance;

        public static PackageConverterFactory Instance
        {
            get
            {
                if(instance == null)
                {
                    Monitor.Enter(syncRoot);
                    try
                    {
                        // Checked again under the lock because another thread may have created the
                        // instance between the first check and getting syncRoot.
                        if(instance == null)
                        {
                            instance = new PackageConverterFactory();
                        }
                    } finally
                    {
                        Monitor.Exit(syncRoot);
                    }
                }

                return instance;
            }
        }

        private PackageConverterFactory() 
        {
            converterAssembly = LoadAssembly();
        }

        private Assembly LoadAssembly()
        {
            // Returns the assembly of the method that called LoadAssembly, here the factory's own
            // constructor, so type lookups search that assembly.
            return Assembly.GetCallingAssembly();
        }

        public IZipUtils CreateZipUtils(string zipUtilsClassName)
        {
            // The type name lookup ignores case. When no such type exists, CreateInstance returns
            // null, which is handled below. A type that does not implement IZipUtils fails at the
            // cast with InvalidCastException.
            Object zipObj = converterAssembly.CreateInstance(
                zipUtilsClassName,
                true,
                BindingFlags.CreateInstance,
                null, null, null, null
            );

            if (zipObj == null) {
                string msg = "Factory cannot create class: " + zipUtilsClassName
                    + " for interface IZipUtils";
                throw new NullReferenceException(msg);
            }

            return (IZipUtils)zipObj;
        }

        public IPackageConverter CreatePackageConverter(
            string converterClassName)
        {
            Object convObj = converterAssembly.CreateInstance(
                converterClassName,
                true,
                BindingFlags.CreateInstance,
                null, null, null, null
            );

            if (convObj == null) {
                string msg = "Factory cannot create class: " + converterClassName
                    + " for interface IPackageConverter";
                throw new NullReferenceException(msg);
            }

            return (IPackageConverter)convObj;
        }
    }
}
