using System;
using System.Collections.Generic;

namespace Brimera.Objects
{
	/// <summary>A blob without its data, as the searches list it.</summary>
	public class BlobDataLine
	{
		public DateTime xModifiedDate { get; set; }
		public string Code { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public int Size { get; set; }
	}

	public class BlobDataFilter
	{
		public string Category { get; set; }
	}

	/// <summary>Blobs with their data (/BlobData/BlobDatas/, /BlobData/Thumbnails/).</summary>
	public class BlobDataResult
	{
		public List<BlobData> BlobDataList { get; set; } = new List<BlobData>();
	}

	/// <summary>Blob lines without data (/BlobData/BlobDataLines/).</summary>
	public class BlobDataLineResult
	{
		public BlobDataLine[] BlobDataLines { get; set; } = System.Array.Empty<BlobDataLine>();
	}

	/// <summary>Categories of blobs; a blob's Category holds the member's name.</summary>
	public enum BlobDataCategory
	{
		KioskImage,
		ProductMin,
		ProductNormal,
		MasterDataFile
	}
}
