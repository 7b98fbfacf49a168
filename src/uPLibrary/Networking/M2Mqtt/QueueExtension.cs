/*
 * Adds a predicate search to non-generic Queue: a linear scan that returns the first matching
 * item, or null, without dequeuing.
 */
using System.Collections;
using System.Collections.Generic;

namespace uPLibrary.Networking.M2Mqtt
{
	/// <summary>
	/// Queue class extension
	/// </summary>
	static class QueueExtension
	{
		internal delegate bool QueuePredicate(object item);

		internal static object Get(this Queue queue, QueuePredicate predicate)
		{
			foreach (var item in queue) {
				if (predicate(item))
					return item;
			}
			return null;
		}
	}
}
