// Stand-in for the data kernel that loads the MRO plug-in (see README.md): the object that carries content
// when the kernel transfers it, with its property values, and the context of a transfer.
using System;
using System.Collections.Generic;

namespace CYVIVEX.Service
{
    public class PropertyValue
    {
        public Guid MetaPropertyID { get; set; }
    }

    public class GuidPropertyValue : PropertyValue
    {
        public Guid?[] IndexValues { get; set; }
    }
}

namespace CYVIVEX.Service.DTO.V240
{
    public class CyvivexContent
    {
        public Content.ContentClass OriginContent { get; set; }
        public Guid UID { get; set; }
        public List<PropertyValue> PropertyValues { get; } = new List<PropertyValue>();
        public Dictionary<Guid, string> AdditionalVersionInfo { get; } = new Dictionary<Guid, string>();

        public void AddAdditionalVersionInfo(Guid metaPropertyId, string versionInfo)
        {
            AdditionalVersionInfo[metaPropertyId] = versionInfo;
        }
    }
}

namespace CYVIVEX.Content.ACM
{
    public class Context
    {
    }
}
