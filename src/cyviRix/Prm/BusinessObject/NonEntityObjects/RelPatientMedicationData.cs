using System;
using System.Xml;

namespace cyviRix.Prm.BusinessObject.NonEntityObjects
{
    /// <summary>
    /// The eRx data kept with a patient medication, read from its XML:
    /// &lt;eRx statusUid="..."&gt;&lt;transmission orderDateTime="..."/&gt;&lt;response
    /// receivedDateTime="..." code="..." note="..."/&gt;&lt;/eRx&gt;.
    /// </summary>
    public class RelPatientMedicationData
    {
        /// <summary>
        /// The data of <paramref name="xml"/>; none (empty status, no response) for null or "".
        /// </summary>
        public RelPatientMedicationData(string xml)
        {
            XmlElement root = null;
            if (!string.IsNullOrEmpty(xml))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                root = doc.DocumentElement;
            }
            eRxStatusUid = root != null && root.HasAttribute("statusUid") ? new Guid(root.GetAttribute("statusUid")) : Guid.Empty;
            XmlElement transmission = root == null ? null : root["transmission"];
            TransmissionInfo = new RxTransmissionInfo(transmission == null ? null : Date(transmission, "orderDateTime"));
            XmlElement response = root == null ? null : root["response"];
            if (response != null)
            {
                ResponseInfo = new RxResponseInfo(Date(response, "receivedDateTime"), response.GetAttribute("code"), response.GetAttribute("note"));
            }
        }

        /// <summary>The eRx status; Guid.Empty when none.</summary>
        public Guid eRxStatusUid { get; private set; }

        /// <summary>The transmission of the prescription.</summary>
        public RxTransmissionInfo TransmissionInfo { get; private set; }

        /// <summary>The pharmacy's response; null when none came.</summary>
        public RxResponseInfo ResponseInfo { get; private set; }

        private static DateTime? Date(XmlElement element, string name)
        {
            return element.HasAttribute(name) ? XmlConvert.ToDateTime(element.GetAttribute(name), XmlDateTimeSerializationMode.Local) : (DateTime?)null;
        }
    }
}
