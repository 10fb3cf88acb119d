/*
 * Owns a native collection of traced shapes. It counts the shapes and hands out SuVectorShape
 * wrappers by index through native calls, and it releases the native collection in Dispose. Each
 * wrapper holds only a raw handle taken from the collection and has no Dispose of its own.
 */
using System;
using System.Runtime.InteropServices;
namespace SuVisionTraceLib;

public class SuVectorShapeCollection : IDisposable
{
	[DllImport("SuVisionTrace.dll", CallingConvention = CallingConvention.StdCall)]
	private static extern void SUVT_DestroyVectorShapeCollection(IntPtr collection);

	[DllImport("SuVisionTrace.dll", CallingConvention = CallingConvention.StdCall)]
	private static extern IntPtr SUVT_GetVectorShape(IntPtr collection, int index);

	[DllImport("SuVisionTrace.dll", CallingConvention = CallingConvention.StdCall)]
	private static extern int SUVT_GetVectorShapeCount(IntPtr collection);

	private IntPtr m_collection;

	public SuVectorShapeCollection(IntPtr collection)
	{
		SetCollectionHandle(collection);
	}

	private IntPtr GetCollectionHandle()
	{
		return m_collection;
	}

	private void SetCollectionHandle(IntPtr value)
	{
		m_collection = value;
	}

	/// <summary>
	/// Setting the handle to zero after destroying it means a second Dispose skips the native
	/// destroy call.
	/// </summary>
	public void Dispose()
	{
		if (GetCollectionHandle() != IntPtr.Zero)
		{
			SUVT_DestroyVectorShapeCollection(GetCollectionHandle());
		}
		SetCollectionHandle(IntPtr.Zero);
	}

	public SuVectorShape GetVectorShape(int index)
	{
		return new SuVectorShape(SUVT_GetVectorShape(GetCollectionHandle(), index));
	}

	public int GetVectorShapeCount()
	{
		return SUVT_GetVectorShapeCount(GetCollectionHandle());
	}
}
