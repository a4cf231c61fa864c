#pragma warning disable 1591

namespace SyncProxy {
    /// <summary>
    /// The base of the objects the SAP PI services exchange.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class DataContractObject {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class UserTag : DataContractObject {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class Account : DataContractObject {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class Adjustment {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class BusinessAddress {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class BillingMarkupJobProperties {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class ContactBond {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class ContactCertification {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class ContactInsurance {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class ContactLicense {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class ForecastJobProperties {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class FuelConsumption {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class NonHourlyPeriod {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class PayRules {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class ScaleData {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class ShiftArrangements {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class TrackingItemDetailExpenseEmployeeMachine {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class NameValuePair {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Value { get; set; }
    }

    /// <summary>
    /// Cost values by category.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class Costs {
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public CostData[] CostValues { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class CostData {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Category { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<double> Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class TrackingDetailQuantityCompleted {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ObjectReference TrackingItemRef { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<double> Quantity { get; set; }
    }

    /// <summary>
    /// Actual costs and hours of one period of a tracking item, with their expenses.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class TrackingItemDetail : DataContractObject {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ObjectReference CurrencyRef { get; set; }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public TrackingItemDetailExpense[] Expenses { get; set; }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public TrackingDetailQuantityCompleted[] QuantitiesCompleted { get; set; }
    }

    /// <summary>
    /// A job with the objects SAP returns for it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class Job : DataContractObject {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code { get; set; }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public TrackingItemDetail[] TrackingItemDetails { get; set; }
    }

    /// <summary>
    /// The request for the actual costs and hours of a project posted in a period.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/pi/TALVONIX/WebServices/13.1")]
    public class ActualCostAndHours {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ProjectID { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DateFrom { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TimeFrom { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DateTo { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TimeTo { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UniqueID { get; set; }
    }

    /// <summary>
    /// The actual costs and hours SAP returns, with its transaction metadata (LastPostedActualsDate).
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/pi/TALVONIX/WebServices/13.1")]
    public class ActualCostAndHours1 {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Job GetObjectsByKeyResult { get; set; }

        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NameValuePair[] transactionMetadata { get; set; }
    }

    /// <summary>
    /// A WBS element to delete, by phase code.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/pi/TALVONIX/WebServices/13.1")]
    public class _TORRITEC_DEL_WBS_ELEMENTS {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PHASE_CODE { get; set; }
    }

    /// <summary>
    /// A message SAP returns for a WBS element it could not delete.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/pi/TALVONIX/WebServices/13.1")]
    public class _TORRITEC_WBS_RETURN_MESSAGES {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PHASE_CODE { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MESSAGE { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MESSAGE_V1 { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MESSAGE_V2 { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MESSAGE_V3 { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MESSAGE_V4 { get; set; }
    }

    /// <summary>
    /// The request message of WBSDeletion_Out.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="WBSDeletion", WrapperNamespace="http://vendor.example/pi/TALVONIX/WebServices/13.1", IsWrapped=true)]
    public class WBSDeletion_OutRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="PROJECT", Namespace="", Order=0)]
        public string PROJECT;

        [System.ServiceModel.MessageBodyMemberAttribute(Name="MESSAGES", Namespace="", Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public _TORRITEC_WBS_RETURN_MESSAGES[] MESSAGES;

        [System.ServiceModel.MessageBodyMemberAttribute(Name="WBS_ELEMENTS", Namespace="", Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public _TORRITEC_DEL_WBS_ELEMENTS[] WBS_ELEMENTS;

        public WBSDeletion_OutRequest() {
        }
    }

    /// <summary>
    /// The response message of WBSDeletion_Out.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="WBSDeletionResponse", WrapperNamespace="http://vendor.example/pi/TALVONIX/WebServices/13.1", IsWrapped=true)]
    public class WBSDeletion_OutResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="MESSAGES", Namespace="", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public _TORRITEC_WBS_RETURN_MESSAGES[] MESSAGES;

        [System.ServiceModel.MessageBodyMemberAttribute(Name="WBS_ELEMENTS", Namespace="", Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public _TORRITEC_DEL_WBS_ELEMENTS[] WBS_ELEMENTS;

        public WBSDeletion_OutResponse() {
        }
    }

    /// <summary>
    /// The request message of ActualCostAndHours_Out.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ActualCostAndHours_OutRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ActualCostAndHours_Request", Namespace="http://vendor.example/pi/TALVONIX/WebServices/13.1", Order=0)]
        public ActualCostAndHours ActualCostAndHours_Request;

        public ActualCostAndHours_OutRequest() {
        }
    }

    /// <summary>
    /// The response message of ActualCostAndHours_Out.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ActualCostAndHours_OutResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ActualCostAndHours", Namespace="http://vendor.example/pi/TALVONIX/WebServices/13.1", Order=0)]
        public ActualCostAndHours1 ActualCostAndHours;

        public ActualCostAndHours_OutResponse() {
        }
    }
}

#pragma warning restore 1591
