/*
 * Holds the fixed GUIDs that identify MRO classifications and content types, exposed as static
 * read-only properties. Each getter parses its literal anew on every read, so two reads give equal
 * values but no instance is cached. Classification constructors pass these GUIDs to their base
 * class as their own identity, and Inheritance overrides pass them to the data factory to look up
 * a parent metaclass. A GUID used in both places therefore links a child classification to its
 * parent, and changing a literal changes the identity a classification is registered under.
 */
using System;

namespace CYVIVEX.MRO
{
    /// <summary>
    /// Internal, so these identifiers are reachable only inside this assembly.
    /// </summary>
    internal static class GuidUtility
    {
        public static Guid MRO_MODULE_UID
        {
            get
            {
                return new Guid("A4FF45D7-20C7-451A-A58A-1001B5B1EA7B");
            }
        }

        public static Guid JOB_UID
        {
            get { return new Guid("AB86F399-DB62-4A3F-9EF9-6EEFBF89D4F8"); }
        }

        public static Guid TASK_UID
        {
            get { return new Guid("BB85CE10-9E23-4B73-A0E7-E5E42F9D9046"); }
        }

        public static Guid COMMISSIONING_TASK_UID
        {
            get { return new Guid("8160403D-135E-469D-87FF-FA54ADBB4E13"); }
        }

        public static Guid COMMISSIONING_INFO_UID
        {
            get { return new Guid("b38fb9ea-89e7-4387-9749-6bbeb2ead9cb"); }
        }

        public static Guid COMMISSIONING_WORKPACKAGE_UID
        {
            get { return new Guid("81a43e4d-6d29-4a79-9d91-1453b8607325"); }
        }

        public static Guid PROGRESS_TASK_UID
        {
            get { return new Guid("AA99745F-7294-4FFF-A2A5-27126A108FF5"); }
        }

        public static Guid TASKOWNER_UID
        {
            get { return new Guid("53CD8AAB-8C0F-43B7-94F7-3DBD5B913FA7"); }
        }

        public static Guid WORKPACKAGE_UID
        {
            get { return new Guid("A8E29466-1562-4F7D-A273-AB0574FE539D"); }
        }

        /// <summary>
        /// Identity of the obsolescent TaskClassification; the kernel task classification it uses
        /// as parent has a separate GUID.
        /// </summary>
        public static Guid TASK_CLASSIFICATION_UID
        {
            get { return new Guid("E0B91BA8-9FF7-4695-8E98-10EC21772422"); }

        }

        public static Guid COMMISSIONING_CHECK_CLASSIFICATION_UID
        {
            get { return new Guid("00003532-9998-4AD7-8C12-2C448881805B"); }
        }

        public static Guid COMMISSIONING_INFO_CLASSIFICATION_UID
        {
            get { return new Guid("00007301-6280-484E-BE2B-0EF97A2F23FA"); }
        }

        public static Guid COMMISSIONING_WORKPACKAGE_CLASSIFICATION_UID
        {
            get { return new Guid("0000553A-B6E2-455C-A04E-2BE9E9DA6868"); }
        }

        /// <summary>
        /// Used both as the obsolescent WorkPackageClassification's identity and as the parent that
        /// CommissioningWorkPackageClassification looks up.
        /// </summary>
        public static Guid WORKPACKAGE_CLASSIFICATION_UID
        {
            get { return new Guid("8232C214-92CC-4892-9D6E-C2D7E24AC0BE"); }
        }

        /// <summary>
        /// Parent looked up by the inspection, check, measurement, sequential and grouped task
        /// classifications.
        /// </summary>
        public static Guid MRO_TASK_CLASSIFICATION_UID
        {
            get { return new Guid("671AA34C-B6CA-4B64-8B87-ECAAFB7B9A1C"); }
        }

        public static Guid MRO_SEQUENTIAL_TASK_CLASSIFICATION_UID
        {
            get { return new Guid("AAC6D6F6-7554-4FEF-B3D3-602B69F85B45"); }
        }

        public static Guid MRO_GROUPED_TASK_CLASSIFICATION_UID
        {
            get { return new Guid("4130333A-93A2-4F35-AFBC-B4AB7AC7856E"); }
        }

        public static Guid MRO_SEQUENTIAL_STATE_SELLIST_UID
        {
            get { return new Guid("986BEFDE-6A88-4209-A747-A0D7E4055E12"); }
        }

        public static Guid MRO_CONFIGURE_TASK_CLASSIFICATION_UID
        {
            get { return new Guid("D4F93E2D-158F-4D91-B1E9-BEFA20CE2682"); }
        }

        /// <summary>
        /// Identity of the measurement task classification and also the parent of the progress task
        /// classification.
        /// </summary>
        public static Guid MRO_MEASUREMENT_TASK_CLASSIFICATION_UID
        {
            get { return new Guid("94F39932-E08C-4153-A9B8-D3D49788B597"); }
        }

        public static Guid MRO_PROGRESS_TASK_CLASSIFICATION_UID
        {
            get { return new Guid("C8A53169-BAD2-436A-AC5D-563DCF15DA61"); }
        }

        public static Guid MRO_INSPECTION_TASK_CLASSIFICATION_UID
        {
            get { return new Guid("836F4D58-A466-4BB4-8D34-1B056077A431"); }
        }

        public static Guid MRO_CHECK_TASK_CLASSIFICATION_UID
        {
            get { return new Guid("2F020D90-05D4-42FD-A069-81EF72FC3029"); }
        }

        public static Guid MRO_OPTIONAL_TASK_CLASSIFICATION_UID
        {
            get { return new Guid("65624392-CB1A-42C0-9788-EA53F3D22582"); }
        }

        public static Guid MRO_WORKPACKAGE_CLASSIFICATION_UID
        {
            get { return new Guid("716567C4-5C79-4E67-BB9E-4F5678772C43"); }
        }

        /// <summary>
        /// Parent of MROWorkpackageClassification.
        /// </summary>
        public static Guid TASK_OWNER_CLASSIFICATION_UID
        {
            get { return new Guid("D23567BB-F6B2-4B29-BFC4-B13A79640237"); }

        }

        /// <summary>
        /// Identity of ProjectInformationClassification and parent of ProjectClassification.
        /// </summary>
        public static Guid PROJECTINFO_CLASSIFICATION_UID
        {
            get { return new Guid("62D96A77-98F8-416F-A5C5-122DD74DC600"); }
        }

        public static Guid PROJECT_CLASSIFICATION_UID
        {
            get { return new Guid("24B881FF-8576-467D-AE43-596C22E43A26"); }
        }

        /// <summary>
        /// Identity of HasAlternativeTaskOwnersClassifications.
        /// </summary>
        public static Guid ALT_TASK_OWNER_CLASSIFICATION
        {
            get { return new Guid("D30DD578-6F4F-4A84-A2B5-9000AE8E9B64"); }
        }

    }
}
