/*
 * Wires the add-in's COM objects to the engine from managed code. The object map holds each
 * object's registry function, and DllRegisterServer hands that map to RegisterServer. OnConnection
 * creates the engine's EntryPoint by reflection and keeps it alive through a GCHandle stored in
 * the CConnect. OnDisconnection takes the handle back, calls Disconnect and frees it, so it needs
 * an earlier OnConnection on the same CConnect. DocHandlerFinalConstruct creates the engine's
 * DocumentHandler and stores its ISmartDocument COM pointer in the handler object.
 */
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("WordSession")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SmartBar.Tests")]

// the add-in object: its reference count and the GCHandle of the engine's EntryPoint
public struct CConnect { public int m_dwRef; public long m_hEntryPoint; }

// the smart document handler: its reference count and the engine's DocumentHandler as ISmartDocument
public struct CSmartBarDocHandler { public int m_dwRef; public SmartDocumentPtr m_pSmartDocument; }

public struct CAddInModule { public int m_hInstResource; }

public struct ISmartBarDocHandler { }

internal unsafe partial class Module
{
	// OBJECT_ENTRY_AUTO(CConnect), OBJECT_ENTRY_AUTO(CSmartBarDocHandler)
	static readonly ATL._ATL_OBJMAP_ENTRY30[] ObjectMap =
	{
		new ATL._ATL_OBJMAP_ENTRY30 { pfnUpdateRegistry = (void*)(delegate*<int, int>)&UpdateConnectRegistry },
		new ATL._ATL_OBJMAP_ENTRY30 { pfnUpdateRegistry = (void*)(delegate*<int, int>)&UpdateDocHandlerRegistry },
	};

	public static int DllRegisterServer()
	{
		// The array is pinned so that the first and last pointers stay valid during the
		// RegisterServer call; last points one past the end, so two entries give pObjMap + 2.
		fixed (ATL._ATL_OBJMAP_ENTRY30* pObjMap = ObjectMap)
		{
			ATL.CAtlComModule comModule;
			comModule.m.m_pObjMapFirst = pObjMap;
			comModule.m.m_pObjMapLast = pObjMap + ObjectMap.Length;
			return RegisterServer(&comModule, 1, null);
		}
	}

	public static int OnConnection(CConnect* h, IDispatch* Application, int ConnectMode, IDispatch* AddInInst, tagSAFEARRAY** custom)
	{
		// EntryPoint is created and called only through reflection, so Connect is bound by name at
		// run time and a missing member fails here, not at build time.
		object o = System.Activator.CreateInstance(ManagedData.GetType_EntryPoint());
		object app = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(new System.IntPtr(Application));
		object addin = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(new System.IntPtr(AddInInst));

		o.GetType().InvokeMember("Connect", System.Reflection.BindingFlags.InvokeMethod, null, o, new object[] { app, addin });
		// Connect runs before the handle is allocated, so if it throws, m_hEntryPoint is left as
		// it was; the handle keeps the object alive while only native memory refers to it.
		h->m_hEntryPoint = (long)System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(o));
		return 0;
	}

	public static int OnDisconnection(CConnect* h, int RemoveMode, tagSAFEARRAY** custom)
	{
		// The value is the one OnConnection wrote; once it is reset to 0 below, a second call
		// cannot cast it back to a GCHandle.
		System.IntPtr handle = new System.IntPtr(h->m_hEntryPoint);
		System.Runtime.InteropServices.GCHandle o = (System.Runtime.InteropServices.GCHandle)handle;

		// An exception from Disconnect comes out wrapped in a TargetInvocationException before
		// Free, so the handle and m_hEntryPoint then stay set.
		o.Target.GetType().InvokeMember("Disconnect", System.Reflection.BindingFlags.InvokeMethod, null, o.Target, null);
		o.Free();
		h->m_hEntryPoint = 0;
		return 0;
	}

	public static int DocHandlerFinalConstruct(CSmartBarDocHandler* h)
	{
		object o = System.Activator.CreateInstance(ManagedData.GetType_DocumentHandler());
		// The interface is looked up by name on the engine type; GetComInterfaceForObject then
		// returns the COM pointer for exactly that interface, which is kept in the smart pointer's
		// h field after its initialization.
		System.Type tpSmartDocument = o.GetType().GetInterface("ISmartDocument");

		SmartDocumentPtrInit(&h->m_pSmartDocument);
		h->m_pSmartDocument.h = (long)System.Runtime.InteropServices.Marshal.GetComInterfaceForObject(o, tpSmartDocument);
		return 0;
	}
}
