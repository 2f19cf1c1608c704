/*
 * Holds a driver configuration type, whether it is used, and a knowledge base name.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DriverConfiguration
    {
        public Lanlafen.DORSANEX.Host.Contracts.DriverConfigurationType Type { get; set; }
        public bool IsUsed { get; set; }
        public string DriverKnowledgeBaseName { get; set; }
    }
}
