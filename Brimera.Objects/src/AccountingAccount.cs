/*
 * Holds one accounting account as a data contract: code, name, category, description, group code
 * and an optional SalesOrderDetailTaxId link. Only the properties with backing fields call
 * NotifyPropertyChanged from BaseObject, and only when the new value differs. AccountingAccountId,
 * Version and xModifiedDate are plain auto-properties that notify nothing.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class AccountingAccount : BaseObject
	{
		public AccountingAccount()
		{
		}

		[DataMember]
		public Guid AccountingAccountId { get; set; }

		private string _Code;
		[DataMember]
		public string Code
		{
			get { return _Code; }
			set
			{
				// String inequality compares text, not references, so assigning the same text
				// again calls no notification.
				if (_Code != value)
				{
					_Code = value;
					NotifyPropertyChanged("Code");
				}
			}
		}

		private string _Name;
		[DataMember]
		public string Name
		{
			get { return _Name; }
			set
			{
				if (_Name != value)
				{
					_Name = value;
					NotifyPropertyChanged("Name");
				}
			}
		}

		private string _Category;
		[DataMember]
		public string Category
		{
			get { return _Category; }
			set
			{
				if (_Category != value)
				{
					_Category = value;
					NotifyPropertyChanged("Category");
				}
			}
		}

		[DataMember]
		public int Version { get; set; }

		private string _Description;
		[DataMember]
		public string Description
		{
			get { return _Description; }
			set
			{
				if (_Description != value)
				{
					_Description = value;
					NotifyPropertyChanged("Description");
				}
			}
		}

		[DataMember]
		public DateTime xModifiedDate { get; set; }

		private Guid? _SalesOrderDetailTaxId;
		[DataMember]
		public Guid? SalesOrderDetailTaxId
		{
			get { return _SalesOrderDetailTaxId; }
			set
			{
				if (_SalesOrderDetailTaxId != value)
				{
					_SalesOrderDetailTaxId = value;
					NotifyPropertyChanged("SalesOrderDetailTaxId");
				}
			}
		}

		private string _GroupCode;
		[DataMember]
		public string GroupCode
		{
			get { return _GroupCode; }
			set
			{
				if (_GroupCode != value)
				{
					_GroupCode = value;
					NotifyPropertyChanged("GroupCode");
				}
			}
		}

		/// <summary>
		/// Static and without DataMember, so it is shared by all instances and is not part of the
		/// serialized contract.
		/// </summary>
		static public readonly string FilePrefix = "ACCA";

	}
}
