/*
 * Keeps the registry of options types that are served by the generic OptionsController.
 * OptionsControllerInfo records the closed controller type, the options type and its lowercased
 * name. ReadonlyOptionsControllers keys the entries by that name for lookup and enumeration, and
 * OptionsControllers adds TryAdd to register further types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Microservice.Controllers;

namespace DORSANEX.Core.Microservice
{
    internal class OptionsControllerInfo
    {
        public Type OptionsController { get; private set; }

        public Type OptionsType { get; private set; }

        public string OptionsName { get; private set; }

        private OptionsControllerInfo()
        {
        }

        /// <summary>
        /// The constructor is private, so this factory is the only way to create an instance.
        /// ServiceOptions maps to OptionsController&lt;ServiceOptions&gt; and the name
        /// "serviceoptions".
        /// </summary>
        public static OptionsControllerInfo Build<T>() where T : class, new()
        {
            var instance = new OptionsControllerInfo();
            instance.OptionsController = typeof(OptionsController<T>);
            instance.OptionsType = typeof(T);
            instance.OptionsName = typeof(T).Name.ToLower();
            return instance;
        }
    }

    internal class OptionsControllers : ReadonlyOptionsControllers
    {
        public OptionsControllers() : base(Array.Empty<OptionsControllerInfo>())
        {
        }

        public OptionsControllers(IEnumerable<OptionsControllerInfo> optionsControllers) : base(optionsControllers)
        {
        }

        string GetKey<T>() => typeof(T).Name.ToLower();
        /// <summary>
        /// Keys use only the simple type name, so two types with the same name in different
        /// namespaces collide, and the second call returns false without replacing the first.
        /// </summary>
        public bool TryAdd<T>() where T : class, new()
        {
            if (this.controllers.ContainsKey(GetKey<T>()))
                return false;

            this.controllers.Add(this.GetKey<T>(), OptionsControllerInfo.Build<T>());

            return true;
        }
    }

    internal class ReadonlyOptionsControllers : IEnumerable<OptionsControllerInfo>
    {
        protected Dictionary<string, OptionsControllerInfo> controllers = new Dictionary<string, OptionsControllerInfo>();

        public ReadonlyOptionsControllers(IEnumerable<OptionsControllerInfo> optionsControllers)
        {
            if (optionsControllers != null)
            {
                // ToDictionary throws on two entries with the same OptionsName. A null argument
                // leaves the empty dictionary.
                controllers = optionsControllers.ToDictionary(x => x.OptionsName);
            }
        }

        public bool TryGetControllerInfo(string name,out OptionsControllerInfo info)
        {
            // A null name reaches TryGetValue as null, which Dictionary rejects with
            // ArgumentNullException; the routing convention checks for null before calling.
            return this.controllers.TryGetValue(name?.ToLower(), out info);
        }

        public IEnumerator<OptionsControllerInfo> GetEnumerator()
        {
            return this.controllers.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
