/*
 * Collects setting descriptors in the order they are added and serialises them as a JSON array of
 * objects. Each descriptor has name, caption and type fields, plus either items or nullable. The
 * Add methods return the builder so calls can be chained. The implicit string conversion lets a
 * builder chain be returned where a string is expected.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class SettingMetadataBuilder
    {
        private readonly List<object> settings = [];

        public SettingMetadataBuilder AddLookup<TV, TD>(string name, string caption, IEnumerable<(TV Value, TD Display)> items)
        {
            // The items projection is deferred, so the source sequence is enumerated when Build
            // serialises it, not here.
            this.settings.Add(new
            {
                name,
                caption,
                type = "lookup",
                items = items.Select(i => new
                {
                    value = i.Value,
                    display = i.Display
                })
            });
            return this;
        }

        public SettingMetadataBuilder AddNumber(string name, string caption, bool nullable = true)
        {
            this.settings.Add(new
            {
                name,
                caption,
                type = "number",
                nullable
            });
            return this;
        }

        /// <summary>
        /// Each call serialises the current list, so settings added later appear in later builds.
        /// </summary>
        public string Build() => JsonConvert.SerializeObject(this.settings);

        public static implicit operator string(SettingMetadataBuilder self) =>
            self.Build();
    }
}
