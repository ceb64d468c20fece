/*
 * Holds a binding's values in an object array that is replaced on each change. Under constraint
 * ONE, the constructor default, Add keeps only the newest value. Under any other constraint Add
 * appends and skips duplicates when uniqueValues is true. Remove splices out the first equal item,
 * and the array becomes null once empty. The value property returns the single element under ONE
 * and the whole array otherwise.
 */
using System;
using strange.framework.api;

namespace strange.framework.impl
{
	public class SemiBinding : IManagedList, ISemiBinding
	{
		protected object[] objectValue;
		public SemiBinding ()
		{
			constraint = BindingConstraintType.ONE;
			uniqueValues = true;
		}

		public Enum constraint {
			get;
			set;
		}

		public bool uniqueValues {
			get;
			set;
		}

		public IManagedList Add (object o)
		{
			// Under ONE the old array is dropped, so adding "a" then "b" leaves only "b".
			if (objectValue == null || (BindingConstraintType)constraint == BindingConstraintType.ONE) {
				objectValue = new object[1];
			} else {
				if (uniqueValues) {
					int len = objectValue.Length;
					for (int i = 0; i < len; i++) {
						object val = objectValue [i];
						if (val.Equals (o)) {
							return this;
						}
					}
				}
				object[] tempValue = objectValue;
				int oldLen = tempValue.Length;
				objectValue = new object[oldLen + 1];
				tempValue.CopyTo (objectValue, 0);
			}

			objectValue [objectValue.Length - 1] = o;
			return this;
		}
		
		public IManagedList Add (object[] list)
		{
			foreach (object o in list) {
				Add (o);
			}
			return this;
		}

		public IManagedList Remove (object o)
		{
			// Passing the stored array itself, or removing from an empty binding, clears every
			// value.
			if (o.Equals (objectValue) || objectValue == null) {
				objectValue = null;
				return this;
			}
			int len = objectValue.Length;
			for (int i = 0; i < len; i++) {
				object val = objectValue [i];
				if (o.Equals (val)) {
					spliceValueAt (i);
					return this;
				}
			}
			return this;
		}

		public IManagedList Remove (object[] list)
		{
			foreach (object o in list) {
				Remove (o);
			}
			return this;
		}

		public virtual object value {
			get 
			{
				if (constraint.Equals (BindingConstraintType.ONE)) {
					return (objectValue == null) ? null : objectValue[0];
				}
				
				return objectValue;
			}
		}

		protected void spliceValueAt (int splicePos)
		{
			object[] tempValue = new object[objectValue.Length - 1];
			int offset = 0;
			int len = objectValue.Length;
			for (int i = 0; i < len; i++) {
				if (i == splicePos) {
					offset = -1;						//skip i
					continue;
				}
				// Removing index 1 from [a, b, c] sets offset to -1 after the skip, so c lands at
				// index 1, giving [a, c].
				tempValue [i + offset] = objectValue [i];
			}
			objectValue = (tempValue.Length > 0) ? tempValue : null;	//Set the value to an actual null - we're empty
		}

	}
}
