using Gtc.Factories;
using Gtc.Models;
using System.Collections.Generic;

namespace Gtc
{
    public static partial class Gtc
    {
		/// <summary>
		/// GtcClass are a data dictionary of classes existing in the spacial information space.
		/// </summary>
		public static IReadOnlyCollection<GtcClass> Classes => GtcFactory.Classes.AsReadOnly();
		/// <summary>
		/// GtcProperty are a data diectionaty of properties used to describe GtcClass information.
		/// </summary>
        public static IReadOnlyCollection<GtcProperty> Properties => GtcFactory.Properties.AsReadOnly();
    }
}
