// Stand-in for ATL and the Win32/COM headers, compiled into SmartBarAddIn.dll.
// ATL cannot be had here: the native types are declarations holding only the fields the
// shim reads and writes, and ATL's registrar and COM creators are plain stand-ins.
// The shim's extern Windows/CRT functions belong to the native image built on Windows;
// nothing in this file calls them.
using System.Runtime.InteropServices;

public struct _GUID { public uint Data1; public ushort Data2; public ushort Data3; public ulong Data4; }
public struct _OSVERSIONINFOA { }
public struct _s__ThrowInfo { }
public struct _RTL_CRITICAL_SECTION { }
public struct _FILETIME { }
public struct _SECURITY_ATTRIBUTES { }
public struct HKEY__ { }
public struct HINSTANCE__ { }
public struct HRSRC__ { }
public struct IUnknown { }
public struct IDispatch { }
public struct IClassFactory { }
public struct ITypeLib { }
public struct ICatRegister { }
public struct IRegistrarBase { }
public struct ISmartDocument { }
public struct tagSAFEARRAY { }
public struct tagVARIANT { public ushort a; }
public struct _variant_t { }
public struct _bstr_t { public int m; public struct Data_t { } }
// ISmartDocumentPtr: the interface pointer it holds
public struct SmartDocumentPtr { public long h; }

namespace ATL
{
	public struct DllModule { }
	public struct f { }
	public struct CritSecLock { public int m; public bool p; }
	public struct i { public int h; }
	public struct CatRegisterPtr { public int h; }
	public struct k { }
	public struct InterfacePtr { public int m; }
	public struct TypeLibPtr { public int h; }
	public struct aa { }
	public struct RefCounter { public int h; }
	public struct ConnectDispatch { }
	public struct DispatchPtr { public int h; }
	public struct an { public int na; }
	public struct CriticalSectionOwner { }
	public struct ObjectPtr { public int h; }
	public struct SimpleMap { public int m; public int n; public int o; public struct KeyWrapper { public int m; } public struct ValueWrapper { public int m; } }
	public struct CharTempBuffer { public int m; }
	public struct SmallTempBuffer { public int m; }
	public struct ByteTempBuffer { public int m; }
	public struct DocHandlerDispatch { }
	public struct SmartDocumentDispatch { }
	public struct CachedObject { public int na; }
	public struct ContainedObject { public int m; }
	public struct ShortArray { public int m; public int n; public int o; }
	public struct _ATL_SAFE_ALLOCA_IMPL { public struct m { public int h; public struct CAtlSafeAllocBufferNode { public int h; } } }
	public struct CAtlException { public int m_hr; }
	public struct CAtlModule { }
	public struct CAtlBaseModule { public int b; }
	public struct CComCriticalSection { }
	public struct CComAutoCriticalSection { }
	public struct CComFakeCriticalSection { }
	public struct CComObjectRootBase { public int h; }
	public struct CComClassFactory { public int hv; }
	public struct CComTypeInfoHolder { public struct stringdispid { public int a; } }
	public struct CComBSTR { public int m; }
	public struct CComVariant { }
	public struct CHandle { public unsafe void* m; }
	public struct CRegKey { public int m; }
	public struct CRegObject { }
	public struct CExpansionVector { public int h; public int na; public int ma; }
	public struct CRegParser { public int m; public int ma; public struct CParseBuffer { public int h; public int na; public int ma; } }
	public struct _ATL_CATMAP_ENTRY { }
	public struct _ATL_WIN_MODULE70 { }

	// an entry of the object map: the object's registration function, a delegate*<int, int>
	// (Mono does not load a struct with a field of a function pointer type)
	public unsafe struct _ATL_OBJMAP_ENTRY30 { public void* pfnUpdateRegistry; }

	public unsafe struct _ATL_COM_MODULE70 { public _ATL_OBJMAP_ENTRY30* m_pObjMapFirst; public _ATL_OBJMAP_ENTRY30* m_pObjMapLast; }
	public unsafe struct CAtlComModule { public _ATL_COM_MODULE70 m; }
}

internal unsafe partial class Module
{
	// ATL's module, and whether its initialization failed (CAtlBaseModule::m_bInitFailed)
	public static ATL.CAtlModule* _pAtlModule;
	public static bool m_bInitFailed;

	// CAtlModule::UpdateRegistryFromResourceS: the registry scripts are resources of the
	// native image, which is not built here; there is nothing to write.
	public static int UpdateRegistryFromResourceS(ATL.CAtlModule* pModule, uint nResID, int bRegister, long pMapEntries)
	{
		return 0;
	}

	// AtlComModuleRegisterServer: every object of the map registers itself
	public static int AtlComModuleRegisterServer(ATL._ATL_COM_MODULE70* pComModule, int bRegTypeLib, _GUID* pCLSID)
	{
		return UpdateObjectMap(pComModule, 1);
	}

	// AtlComModuleUnregisterServer
	public static int AtlComModuleUnregisterServer(ATL._ATL_COM_MODULE70* pComModule, int bUnRegTypeLib, _GUID* pCLSID)
	{
		return UpdateObjectMap(pComModule, 0);
	}

	static int UpdateObjectMap(ATL._ATL_COM_MODULE70* pComModule, int bRegister)
	{
		for (ATL._ATL_OBJMAP_ENTRY30* pEntry = pComModule->m_pObjMapFirst; pEntry < pComModule->m_pObjMapLast; pEntry++)
		{
			int hr = ((delegate*<int, int>)pEntry->pfnUpdateRegistry)(bRegister);
			if (hr < 0)
			{
				return hr;
			}
		}
		return 0;
	}

	// AtlThrow
	public static void AtlThrow(int hr)
	{
		// Throws COMException carrying hr in ErrorCode. ATL's AtlThrow throws CAtlException.
		throw new COMException("ATL", hr);
	}

	// CRegParser::CParseBuffer::AddString
	public static int ParseBufferAddString(ATL.CRegParser.CParseBuffer* h, sbyte* pch, int len)
	{
		// Adds nothing and ignores pch and len. ATL's AddString appends the string to the parse
		// buffer.
		return 0;
	}

	// CExpansionVector::ClearReplacements
	public static int ExpansionVectorClearReplacements(ATL.CExpansionVector* h)
	{
		h->h = 0;
		h->na = 0;
		h->ma = 0;
		return 0;
	}

	// CComCreator<CComObject<CConnect>>::CreateInstance
	public static int CreateConnectObject(void* pv, _GUID* riid, void** ppv)
	{
		// pv and riid are ignored and no QueryInterface is made. *ppv keeps the object even if
		// FinalConstruct fails, whereas ATL's creator queries for riid and deletes the object on
		// failure.
		CConnect* p = (CConnect*)CreateObject(sizeof(CConnect));
		*ppv = p;
		return ConnectFinalConstruct(p);
	}

	// CComCreator<CComObject<CSmartBarDocHandler>>::CreateInstance
	public static int CreateDocHandlerObject(void* pv, _GUID* riid, void** ppv)
	{
		CSmartBarDocHandler* p = (CSmartBarDocHandler*)CreateObject(sizeof(CSmartBarDocHandler));
		*ppv = p;
		return DocHandlerFinalConstruct(p);
	}

	// CComCreator<CComAggObject<CSmartBarDocHandler>>::CreateInstance: the contained object follows the outer one's header
	public static int CreateDocHandlerAggObject(void* pv, _GUID* riid, void** ppv)
	{
		ATL.ContainedObject* p = (ATL.ContainedObject*)CreateObject(8 + sizeof(CSmartBarDocHandler));
		*ppv = p;
		return ContainedObjectFinalConstruct(p);
	}

	static void* CreateObject(int cb)
	{
		byte* p = (byte*)Marshal.AllocHGlobal(cb);
		for (int n = 0; n < cb; n++)
		{
			p[n] = 0;
		}
		return p;
	}
}
