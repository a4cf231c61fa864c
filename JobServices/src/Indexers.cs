using System;

namespace TalvoNix.JobServices
{
	/// <summary>A value of an indexed column ("_Name@i") changed.</summary>
	public class IndexedValueChangedEventArgs : EventArgs
	{
		public IndexedValueChangedEventArgs(int index, object oldValue, object newValue)
		{
			Index = index;
			OldValue = oldValue;
			NewValue = newValue;
		}

		public int Index { get; private set; }
		public object OldValue { get; private set; }
		public object NewValue { get; private set; }
	}

	public delegate void IndexedValueChangedEventHandler(object sender, IndexedValueChangedEventArgs e);

	/// <summary>
	/// The columns "_Name@0" .. "_Name@N-1" of a business object, read and written by index.
	/// this[i] = v tells ValueChanged; this[i, true] = v writes without telling.
	/// </summary>
	public abstract class ColumnIndexer<T> : IDisposable
	{
		private BusinessObject mOwner;
		private readonly string mColumnPrefix;
		private readonly int mLength;

		public event IndexedValueChangedEventHandler ValueChanged;

		protected ColumnIndexer(BusinessObject owner, string columnPrefix, int length)
		{
			mOwner = owner;
			mColumnPrefix = columnPrefix;
			mLength = length;
		}

		public int Length
		{
			get { return mLength; }
		}

		protected abstract T Read(BusinessObject owner, string columnName);

		public T this[int index]
		{
			get { return Read(mOwner, ColumnName(index)); }
			set { Write(index, value, false); }
		}

		public T this[int index, bool silent]
		{
			get { return this[index]; }
			set { Write(index, value, silent); }
		}

		private void Write(int index, T value, bool silent)
		{
			T oldValue = this[index];
			if (mOwner.SetColumnValueDirect(ColumnName(index), value) && !silent)
			{
				ValueChanged?.Invoke(this, new IndexedValueChangedEventArgs(index, oldValue, value));
			}
		}

		private string ColumnName(int index)
		{
			if (index < 0 || index >= mLength)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			return mColumnPrefix + index;
		}

		public void Dispose()
		{
			ValueChanged = null;
			mOwner = null;
		}
	}

	public class DoubleIndexer : ColumnIndexer<double>
	{
		public DoubleIndexer(BusinessObject owner, string columnPrefix, int length)
			: base(owner, columnPrefix, length)
		{
		}

		/// <summary>The last argument is kept for callers that give it; values are doubles either way.</summary>
		public DoubleIndexer(BusinessObject owner, string columnPrefix, int length, bool isDoubleValue)
			: base(owner, columnPrefix, length)
		{
		}

		protected override double Read(BusinessObject owner, string columnName)
		{
			return owner.GetColumnDouble(columnName);
		}
	}

	public class BoolIndexer : ColumnIndexer<bool>
	{
		public BoolIndexer(BusinessObject owner, string columnPrefix, int length)
			: base(owner, columnPrefix, length)
		{
		}

		protected override bool Read(BusinessObject owner, string columnName)
		{
			return owner.GetColumnBool(columnName);
		}
	}

	public class GuidIndexer : ColumnIndexer<Guid>
	{
		public GuidIndexer(BusinessObject owner, string columnPrefix, int length)
			: base(owner, columnPrefix, length)
		{
		}

		protected override Guid Read(BusinessObject owner, string columnName)
		{
			return owner.GetColumnGuid(columnName);
		}
	}
}
