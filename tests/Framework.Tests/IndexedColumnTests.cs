using System;
using System.Data;
using System.Linq;
using TalvoNix.JobServices;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>
	/// Indexed columns declared on GetX(int index) methods (job tracking's per-category costs) are
	/// columns of the factory: a job's stored "_Name@i" values load and read back through the method.
	/// </summary>
	public class IndexedColumnTests
	{
		private class IndexedRow : BusinessObject
		{
			public IndexedRow()
			{
			}

			public IndexedRow(Job job, object[] columnValues, BusinessObjectFactory factory)
				: base(job, columnValues, factory)
			{
			}

			[DatabaseColumn("_Cost@", SqlDbType.Float, 8, NumberOfIndices = 3)]
			public double GetCost(int index)
			{
				return GetColumnDouble("_Cost@" + index);
			}
		}

		private class IndexedRowFactory : BusinessObjectFactory
		{
			public static readonly IndexedRowFactory Instance = new IndexedRowFactory();

			public static void Initialize()
			{
				Instance.Init(new IndexedRow(), "IndexedRows");
			}

			protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
			{
				return new IndexedRow(job, columnValues, this);
			}
		}

		[Fact]
		public void MethodColumns_LoadEachIndexFromTheJob()
		{
			JobFixture.Initialize();
			IndexedRowFactory.Initialize();

			Job job = JobFixture.CreateJobFile("INDEXED", null, data =>
			{
				DataTable rows = data.Tables.Add("IndexedRows");
				rows.Columns.Add("UID", typeof(Guid));
				for (int i = 0; i < 3; i++)
				{
					rows.Columns.Add("_Cost@" + i, typeof(double));
				}
				rows.Rows.Add(Guid.NewGuid(), 1.5, 0.0, 7.25);
			});

			IndexedRow row = IndexedRowFactory.Instance.GetBusinessObjects(job).Cast<IndexedRow>().Single();
			Assert.Equal(7.25, row.GetCost(2));
			Assert.Equal(1.5, IndexedRowFactory.Instance.GetColumnInfo("_Cost@0").GetPropertyFromBusinessObject(row));
		}
	}
}
