/*
 * Supplies the MRO module's system definitions through a lazily created shared instance that
 * reports MROPlugin.ID as its module ID.
 */
using System;
using CYVIVEX.Data;

namespace CYVIVEX.MRO
{
    public class MROSystemDefinitionProvider : SystemDefinitionProviderBase
    {
        private static MROSystemDefinitionProvider instance = null;

        public override Guid ModuleID => MROPlugin.ID;

        public static MROSystemDefinitionProvider Instance
        {
            get
            {
                return instance ?? (instance = new MROSystemDefinitionProvider());
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get one; the base receives only the V400
        /// definition set.
        /// </summary>
        private MROSystemDefinitionProvider()
            : base(new ISystemDefinitions[] {
                new MROSystemDefinitions_V400()
        })
        { }
    }
}
