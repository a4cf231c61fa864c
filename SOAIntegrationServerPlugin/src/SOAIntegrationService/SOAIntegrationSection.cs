using System.Configuration;

namespace SOAIntegrationService
{
	/// <summary>
	/// The "SOAIntegration" section of the server's .config: one interface element per integration,
	/// e.g.
	/// &lt;SOAIntegration&gt;&lt;interfaces&gt;&lt;interface name="Export"&gt;
	///   &lt;userInterface&gt;&lt;menuItem caption="Send" location="Report" /&gt;&lt;submissionMessage value="Sent." /&gt;
	///   &lt;confirmationMessage text="Send it?" title="Confirm" /&gt;&lt;/userInterface&gt;
	///   &lt;relationships&gt;&lt;add name="CurrencyRef" includeInJob="true" /&gt;&lt;/relationships&gt;
	///   &lt;validationMethods&gt;&lt;add assembly="A" qualifiedType="A.T" method="M" /&gt;&lt;/validationMethods&gt;
	/// &lt;/interface&gt;&lt;/interfaces&gt;&lt;/SOAIntegration&gt;
	/// </summary>
	public class SOAIntegrationSection : ConfigurationSection
	{
		[ConfigurationProperty("interfaces")]
		public InterfaceCollection Interfaces
		{
			get { return (InterfaceCollection)this["interfaces"]; }
		}
	}

	[ConfigurationCollection(typeof(InterfaceElement), AddItemName = "interface")]
	public class InterfaceCollection : ConfigurationElementCollection
	{
		public void Add(InterfaceElement element)
		{
			BaseAdd(element);
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new InterfaceElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((InterfaceElement)element).Name;
		}

		protected override string ElementName
		{
			get { return "interface"; }
		}

		public override ConfigurationElementCollectionType CollectionType
		{
			get { return ConfigurationElementCollectionType.BasicMap; }
		}
	}

	public class InterfaceElement : ConfigurationElement
	{
		[ConfigurationProperty("name", IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return (string)this["name"]; }
			set { this["name"] = value; }
		}

		[ConfigurationProperty("userInterface")]
		public UserInterfaceElement UserInterface
		{
			get { return (UserInterfaceElement)this["userInterface"]; }
			set { this["userInterface"] = value; }
		}

		[ConfigurationProperty("relationships")]
		public RelationshipCollection Relationships
		{
			get { return (RelationshipCollection)this["relationships"]; }
			set { this["relationships"] = value; }
		}

		[ConfigurationProperty("validationMethods")]
		public ValidationMethodCollection ValidationMethods
		{
			get { return (ValidationMethodCollection)this["validationMethods"]; }
		}
	}

	public class UserInterfaceElement : ConfigurationElement
	{
		[ConfigurationProperty("menuItem")]
		public MenuItemElement MenuItem
		{
			get { return (MenuItemElement)this["menuItem"]; }
			set { this["menuItem"] = value; }
		}

		[ConfigurationProperty("submissionMessage")]
		public SubmissionMessageElement SubmissionMessage
		{
			get { return (SubmissionMessageElement)this["submissionMessage"]; }
			set { this["submissionMessage"] = value; }
		}

		[ConfigurationProperty("confirmationMessage")]
		public ConfirmationMessageElement ConfirmationMessage
		{
			get { return (ConfirmationMessageElement)this["confirmationMessage"]; }
			set { this["confirmationMessage"] = value; }
		}
	}

	public class MenuItemElement : ConfigurationElement
	{
		[ConfigurationProperty("caption")]
		public string Caption
		{
			get { return (string)this["caption"]; }
			set { this["caption"] = value; }
		}

		[ConfigurationProperty("location")]
		public string Location
		{
			get { return (string)this["location"]; }
			set { this["location"] = value; }
		}
	}

	public class SubmissionMessageElement : ConfigurationElement
	{
		[ConfigurationProperty("value")]
		public string Value
		{
			get { return (string)this["value"]; }
			set { this["value"] = value; }
		}
	}

	public class ConfirmationMessageElement : ConfigurationElement
	{
		[ConfigurationProperty("text")]
		public string Text
		{
			get { return (string)this["text"]; }
			set { this["text"] = value; }
		}

		[ConfigurationProperty("title")]
		public string Title
		{
			get { return (string)this["title"]; }
			set { this["title"] = value; }
		}
	}

	[ConfigurationCollection(typeof(RelationshipElement))]
	public class RelationshipCollection : ConfigurationElementCollection
	{
		public void Add(RelationshipElement element)
		{
			BaseAdd(element);
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new RelationshipElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((RelationshipElement)element).Name;
		}
	}

	/// <summary>A related object type of the export and whether it goes inline and/or in the job.</summary>
	public class RelationshipElement : ConfigurationElement
	{
		[ConfigurationProperty("name", IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return (string)this["name"]; }
			set { this["name"] = value; }
		}

		[ConfigurationProperty("includeInline", DefaultValue = false)]
		public bool IncludeInline
		{
			get { return (bool)this["includeInline"]; }
			set { this["includeInline"] = value; }
		}

		[ConfigurationProperty("includeInJob", DefaultValue = false)]
		public bool IncludeInJob
		{
			get { return (bool)this["includeInJob"]; }
			set { this["includeInJob"] = value; }
		}
	}

	[ConfigurationCollection(typeof(ValidationMethodElement))]
	public class ValidationMethodCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new ValidationMethodElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			ValidationMethodElement method = (ValidationMethodElement)element;
			return method.Assembly + "|" + method.QualifiedType + "|" + method.Method;
		}
	}

	/// <summary>A method that checks an estimate before it is sent: assembly, type and method name.</summary>
	public class ValidationMethodElement : ConfigurationElement
	{
		[ConfigurationProperty("assembly", IsRequired = true)]
		public string Assembly
		{
			get { return (string)this["assembly"]; }
			set { this["assembly"] = value; }
		}

		[ConfigurationProperty("qualifiedType", IsRequired = true)]
		public string QualifiedType
		{
			get { return (string)this["qualifiedType"]; }
			set { this["qualifiedType"] = value; }
		}

		[ConfigurationProperty("method", IsRequired = true)]
		public string Method
		{
			get { return (string)this["method"]; }
			set { this["method"] = value; }
		}
	}
}
