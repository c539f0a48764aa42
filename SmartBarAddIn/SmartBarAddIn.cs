internal unsafe partial class Module
{

	/// <summary>
	/// Native routines are bound with MethodImplOptions.Unmanaged and PreserveSig, so their HRESULT
	/// and status results reach managed callers as plain ints and are not turned into exceptions.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int _DllMainCRTStartup(void* hInstance, uint dwReason, void* lpReserved);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint dwMilliseconds);


	/// <summary>
	/// InterlockedExchangePointer goes through this 32-bit exchange, treating a pointer-sized slot
	/// as an int.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int InterlockedExchange(int* Target, int Value);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern uint GetCurrentThreadId();


	/// <summary>
	/// IsEqualGUID uses this for a 16-byte bytewise comparison; a zero result means equal.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int memcmp(void* _Buf1, void* _Buf2, uint _Size);


	/// <summary>
	/// The alloca helper, the three temp buffers, SimpleMap and ShortArray draw from this heap and
	/// return memory through free, so blocks from here must never go to CoTaskMemFree or delete.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void* malloc(uint _Size);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void free(void* _Memory);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int _resetstkoflw();


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern uint GetACP();


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int GetLocaleInfoA(uint Locale, uint LCType, sbyte* lpLCData, int cchData);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern uint GetThreadLocale();


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int GetVersionExA(_OSVERSIONINFOA* _lpVersionInformation);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int MultiByteToWideChar(uint CodePage, uint dwFlags, sbyte* lpMultiByteStr, int cbMultiByte, ushort* lpWideCharStr, int cchWideChar);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int WideCharToMultiByte(uint CodePage, uint dwFlags, ushort* lpWideCharStr, int cchWideChar, sbyte* lpMultiByteStr, int cbMultiByte, sbyte* lpDefaultChar, int* lpUsedDefaultChar);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int lstrlenW(ushort* lpString);


	/// <summary>
	/// SimpleMap and ShortArray index checks raise a structured exception through this with no
	/// arguments, so an out-of-range index never returns normally.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void RaiseException(uint dwExceptionCode, uint dwExceptionFlags, uint nNumberOfArguments, uint* lpArguments);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void _CxxThrowException(void* pExceptionObject, _s__ThrowInfo* pThrowInfo);


	/// <summary>
	/// The lock helpers take the CComCriticalSection pointer as the start of the Win32 critical
	/// section itself.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void EnterCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void LeaveCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void InitializeCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern uint GetLastError();


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void SysFreeString(ushort* param0);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int RegDeleteKeyA(HKEY__* key, sbyte* lpSubKey);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int RegCloseKey(HKEY__* hKey);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int RegOpenKeyExA(HKEY__* hKey, sbyte* lpSubKey, uint ulOptions, uint samDesired, HKEY__** phkResult);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void delete(void* _P);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern HINSTANCE__* GetModuleHandleA(sbyte* lpModuleName);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern ushort* SysAllocString(ushort* psz);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int LoadTypeLib(ushort* szFile, ITypeLib** pptlib);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern sbyte* lstrcpyA(sbyte* param0, sbyte* param1);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int lstrlenA(sbyte* lpString);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern sbyte* PathFindExtensionA(sbyte* pszPath);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern uint GetModuleFileNameA(HINSTANCE__* param0, sbyte* param1, uint param2);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int UnRegisterTypeLib(_GUID* libID, ushort wVerMajor, ushort wVerMinor, uint lcid, int syskind);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int RegisterTypeLib(ITypeLib* ptlib, ushort* szFullPath, ushort* szHelpDir);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern ushort* wcsncpy(ushort* _Dest, ushort* _Source, uint _Count);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int RegQueryInfoKeyA(HKEY__* hKey, sbyte* lpClass, uint* lpcClass, uint* lpReserved, uint* lpcSubKeys, uint* lpcMaxSubKeyLen, uint* lpcMaxClassLen, uint* lpcValues, uint* lpcMaxValueNameLen, uint* lpcMaxValueLen, uint* lpcbSecurityDescriptor, _FILETIME* lpftLastWriteTime);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern sbyte* lstrcatA(sbyte* param0, sbyte* param1);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int StringFromGUID2(_GUID* param0, ushort* param1, int param2);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int CoCreateInstance(_GUID* rclsid, IUnknown* pUnkOuter, uint dwClsContext, _GUID* riid, void** ppv);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int InterlockedIncrement(int* param0);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int InterlockedDecrement(int* param0);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void DeleteArray(void* _Block);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void NativeRoutineA();


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int RegDeleteValueA(HKEY__* hKey, sbyte* lpValueName);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int RegCreateKeyExA(HKEY__* hKey, sbyte* lpSubKey, uint Reserved, sbyte* lpClass, uint dwOptions, uint samDesired, _SECURITY_ATTRIBUTES* lpSecurityAttributes, HKEY__** phkResult, uint* lpdwDisposition);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int RegSetValueExA(HKEY__* hKey, sbyte* lpValueName, uint Reserved, uint dwType, byte* lpData, uint cbData);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int lstrcmpiA(sbyte* param0, sbyte* param1);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern sbyte* CharNextA(sbyte* lpsz);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void* CoTaskMemAlloc(uint cb);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void CoTaskMemFree(void* pv);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void* CoTaskMemRealloc(void* pv, uint cb);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int RegEnumKeyExA(HKEY__* hKey, uint dwIndex, sbyte* lpName, uint* lpcName, uint* lpReserved, sbyte* lpClass, uint* lpcClass, _FILETIME* lpftLastWriteTime);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern sbyte* lstrcpynA(sbyte* param0, sbyte* param1, int param2);


	/// <summary>
	/// SimpleMapAdd grows its key and value arrays with this one slot at a time.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void* realloc(void* _Memory, uint _NewSize);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void __CxxUnregisterExceptionObject(void* pExcept, int rethrow);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int __CxxRegisterExceptionObject(void* pExcept, void* pRN);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void* NewArray(uint param0);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int __CxxDetectRethrow(void* _ExPtr);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int __CxxExceptionFilter(void* _ExPtr, void* _Ptype, int _Adjectives, void* _PThrow);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int IsDBCSLeadByte(byte TestChar);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int VarUI4FromStr(ushort* strIn, uint lcid, uint dwFlags, uint* puiOut);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void* @new(uint size);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int LoadRegTypeLib(_GUID* rguid, ushort wVerMajor, ushort wVerMinor, uint lcid, ITypeLib** ppTLib);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern uint SysStringLen(ushort* param0);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int FreeLibrary(HINSTANCE__* hLibModule);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern uint SizeofResource(HINSTANCE__* hModule, HRSRC__* hResInfo);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void* LoadResource(HINSTANCE__* hModule, HRSRC__* hResInfo);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern HRSRC__* FindResourceA(HINSTANCE__* hModule, sbyte* lpName, sbyte* lpType);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern HINSTANCE__* LoadLibraryExA(sbyte* lpLibFileName, void* hFile, uint dwFlags);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void _com_issue_error(int param0);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern uint SysStringByteLen(ushort* bstr);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern ushort* SysAllocStringByteLen(sbyte* psz, uint len);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int VariantCopy(tagVARIANT* param0, tagVARIANT* param1);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void VariantInit(tagVARIANT* param0);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void* LocalFree(void* hMem);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int UnregisterClassA(sbyte* lpClassName, HINSTANCE__* hInstance);


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void NativeRoutineB();

	/// <summary>
	/// dwReason 1 is DLL_PROCESS_ATTACH. Returning 0 there fails the load when m_bInitFailed is
	/// set, and every other notification reports success.
	/// </summary>
	public static int DllMain(ATL.DllModule* h, uint dwReason, void* lpReserved)
	{
		if ((dwReason == 1 && m_bInitFailed))
		{
			return 0;
		}
		return 1;
	}

	public static int InitializeHook(ATL.f* h)
	{
		return 0;
	}

	public static int TerminateHook(ATL.f* h)
	{
		return 0;
	}

	public static int InitManaged(int bManaged)
	{
		return 0;
	}

	/// <summary>
	/// Leaves the section unconditionally and clears the locked flag, so call it only while the
	/// lock is held, or the later destructor check no longer protects against a double leave.
	/// </summary>
	public static void CritSecLockUnlock(ATL.CritSecLock* h)
	{
		Module.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)h->m);
		h->p = false;
	}

	/// <summary>
	/// Returns S_OK even though LeaveCriticalSection reports nothing, matching the HRESULT shape of
	/// CriticalSectionLock.
	/// </summary>
	public static int CriticalSectionUnlock(ATL.CComCriticalSection* h)
	{
		Module.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)h);
		return 0;
	}

	/// <summary>
	/// Forwards to the ATL 7.0 module routine, reinterpreting the CAtlComModule as its
	/// _ATL_COM_MODULE70 layout.
	/// </summary>
	public static int RegisterServer(ATL.CAtlComModule* h, int bRegTypeLib, _GUID* pCLSID)
	{
		return AtlComModuleRegisterServer((ATL._ATL_COM_MODULE70*)h, bRegTypeLib, pCLSID);
	}

	/// <summary>
	/// Bytewise comparison of the full 16-byte GUIDs, returning the Win32 BOOL convention of 1 or
	/// 0.
	/// </summary>
	public static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		return Module.memcmp(rguid1, rguid2, 16) == 0 ? 1 : 0;
	}

	/// <summary>
	/// Clearing the single field leaves the holder empty, so later get or release paths see a null
	/// pointer.
	/// </summary>
	public static ATL.i* InitializeHolder(ATL.i* h)
	{
		h->h = 0;
		return h;
	}

	public static ATL.CatRegisterPtr* CatRegisterPtrInit(ATL.CatRegisterPtr* h)
	{
		h->h = 0;
		return h;
	}

	/// <summary>
	/// Gives the same answer as IsEqualGUID by comparing the GUIDs as four 32-bit words, which
	/// avoids the memcmp call.
	/// </summary>
	public static int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		int result;
		int* first = (int*)rguid1;
		int* second = (int*)rguid2;
		if ((first[0] == second[0]) && (first[1] == second[1]) && (first[2] == second[2]) && (first[3] == second[3]))
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Valid only because the interface pointer is the wrapper's first field. Callers pass this as
	/// an out parameter to receive an ICatRegister.
	/// </summary>
	public static ICatRegister** CatRegisterPtrAddress(ATL.CatRegisterPtr* h)
	{
		return (ICatRegister**)h;
	}

	public static ATL.k* CatRegisterPtrGet(ATL.CatRegisterPtr* h)
	{
		return (ATL.k*)h->h;
	}

	public static uint GetModuleFlags()
	{
		return 3;
	}

	/// <summary>
	/// The previous slot value comes back from InterlockedExchange as an int and is cast back to a
	/// pointer; the exchange is atomic on the 32-bit slot.
	/// </summary>
	public static void* InterlockedExchangePointer(void** pp, void* pNew)
	{
		return (void*)Module.InterlockedExchange((int*)pp, (int)pNew);
	}

	/// <summary>
	/// An empty list head. Each SafeAllocaAllocate pushes a node onto h-&gt;h.
	/// </summary>
	public static ATL._ATL_SAFE_ALLOCA_IMPL.m* SafeAllocaInit(ATL._ATL_SAFE_ALLOCA_IMPL.m* h)
	{
		h->h = 0;
		return h;
	}

	public static void SafeAllocaFree(void* p)
	{
		Module.free(p);
	}

	/// <summary>
	/// Each block carries an 8-byte node header ahead of the caller's data, and the node is pushed
	/// onto the singly linked list headed by h-&gt;h for later release. For example, a request of
	/// 100 bytes mallocs 108 and returns the header address plus 8. On malloc failure it returns
	/// null and leaves the list untouched.
	/// </summary>
	public static void* SafeAllocaAllocate(ATL._ATL_SAFE_ALLOCA_IMPL.m* h, uint nRequestedSize)
	{
		ATL._ATL_SAFE_ALLOCA_IMPL.m.CAtlSafeAllocBufferNode* ptr_ = (ATL._ATL_SAFE_ALLOCA_IMPL.m.CAtlSafeAllocBufferNode*)Module.malloc((nRequestedSize + 8));
		void* result;
		if ((ptr_ == null))
		{
			result = null;
		}
		else
		{
			// The new node links to the old head before becoming the head, which keeps every
			// earlier allocation reachable.
			ptr_->h = h->h;
			h->h = (int)ptr_;
			result = (void*)((uint)(byte*)ptr_ + 8);
		}
		return result;
	}

	/// <summary>
	/// Bypasses the node list, so the caller alone must free this block.
	/// </summary>
	public static void* SafeAllocaAllocateHeap(uint nBytes)
	{
		return Module.malloc(nBytes);
	}

	/// <summary>
	/// Skips the same 8-byte header that SafeAllocaAllocate writes, so it must only receive nodes
	/// from that list.
	/// </summary>
	public static void* SafeAllocaGetData(ATL._ATL_SAFE_ALLOCA_IMPL.m.CAtlSafeAllocBufferNode* pNode)
	{
		return (void*)((uint)(byte*)pNode + 8);
	}

	/// <summary>
	/// Takes ownership of hKey without opening or duplicating it, so the destructor will close it.
	/// </summary>
	public static ATL.CRegKey* CRegKeyConstruct(ATL.CRegKey* h, HKEY__* hKey)
	{
		h->m = (int)hKey;
		return h;
	}

	public static ATL.CRegKey* CRegKeyConstruct(ATL.CRegKey* h)
	{
		h->m = 0;
		return h;
	}

	/// <summary>
	/// Closes only a nonzero handle and zeroes the field, so running it twice or after Detach does
	/// nothing.
	/// </summary>
	public static void CRegKeyDestruct(ATL.CRegKey* h)
	{
		if (h->m != 0)
		{
			Module.RegCloseKey((HKEY__*)h->m);
			h->m = 0;
		}
	}

	public static HKEY__* CRegKeyGetHandle(ATL.CRegKey* h)
	{
		return (HKEY__*)h->m;
	}

	/// <summary>
	/// Returns the RegCloseKey error code, or 0 when no key is held, and forgets the handle even if
	/// closing fails.
	/// </summary>
	public static int CRegKeyClose(ATL.CRegKey* h)
	{
		int result = 0;

		if (h->m != 0)
		{
			result = Module.RegCloseKey((HKEY__*)h->m);
			h->m = 0;
		}
		return result;
	}

	/// <summary>
	/// RegDeleteKeyA is called on the held key as is, so the key must be open; on Windows NT family
	/// systems a subkey that has its own subkeys is not removed.
	/// </summary>
	public static int CRegKeyDeleteSubKey(ATL.CRegKey* h, sbyte* lpszSubKey)
	{
		return Module.RegDeleteKeyA((HKEY__*)h->m, lpszSubKey);
	}

	/// <summary>
	/// A null BSTR counts as an empty string for COM, and CComBSTRIsEmpty tests for it.
	/// </summary>
	public static ATL.CComBSTR* CComBSTRConstruct(ATL.CComBSTR* h)
	{
		h->m = 0;
		return h;
	}

	/// <summary>
	/// Frees the string but leaves h-&gt;m as it was, so the wrapper must not be used afterwards.
	/// </summary>
	public static void CComBSTRDestruct(ATL.CComBSTR* h)
	{
		Module.SysFreeString((ushort*)h->m);
	}

	public static ATL.InterfacePtr* InitializeInterfacePtr(ATL.InterfacePtr* h)
	{
		h->m = 0;
		return h;
	}

	public static ATL.TypeLibPtr* TypeLibPtrInit(ATL.TypeLibPtr* h)
	{
		h->h = 0;
		return h;
	}

	/// <summary>
	/// Turns the thread's last Win32 error into an HRESULT the same way as HresultFromWin32. For
	/// example, error 5 becomes 0x80070005, while 0 stays 0 (S_OK).
	/// </summary>
	public static int HresultFromLastError()
	{
		uint dwErr = Module.GetLastError();
		uint result;
		if ((((int)dwErr) <= 0))
		{
			result = dwErr;
		}
		else
		{
			result = ((dwErr & 65535) | 0x80070000);
		}
		return ((int)result);
	}

	public static ITypeLib** TypeLibPtrAddress(ATL.TypeLibPtr* h)
	{
		return (ITypeLib**)h;
	}

	/// <summary>
	/// The BSTR pointer is the wrapper's first field, so this address serves as a BSTR* out
	/// parameter; any string already held is not freed first.
	/// </summary>
	public static ushort** CComBSTRAddress(ATL.CComBSTR* h)
	{
		return (ushort**)h;
	}

	public static ATL.aa* TypeLibPtrArrow(ATL.TypeLibPtr* h)
	{
		return (ATL.aa*)h->h;
	}

	public static int UnregisterServer(ATL.CAtlComModule* h, int bRegTypeLib, _GUID* pCLSID)
	{
		return AtlComModuleUnregisterServer((ATL._ATL_COM_MODULE70*)h, bRegTypeLib, pCLSID);
	}

	public static int ocslen(ushort* x)
	{
		return Module.lstrlenW(x);
	}

	/// <summary>
	/// Returns the count of UTF-16 characters up to and including the last '\\', '/' or ':'. For
	/// example, "C:\dir\file.txt" gives 7, the length of "C:\dir\". A null pointer, an empty string
	/// or a name with no separator gives 0.
	/// </summary>
	public static uint GetDirLength(ushort* lpszPathName)
	{
		if ((lpszPathName == null))
		{
			return 0;
		}
		ushort c;
		ushort* lpchNext;
		ushort* lpsz;
		ushort* lpsz_ = lpszPathName;
		lpsz = lpszPathName;
		if ((*lpszPathName != 0))
		{
			// The loop starts only on a nonempty string because it reads lpchNext after the step;
			// the last separator seen wins.
			do
			{
				c = *lpsz;
				if ((c != 0))
				{
					// Advances one UTF-16 unit but stays put on the terminator, mirroring
					// CharNextO.
					lpchNext = (ushort*)((uint)(byte*)lpsz + 2);
				}
				else
				{
					lpchNext = lpsz;
				}
				switch (c)
				{
				case 92:
					lpsz_ = lpchNext;
					break;
				case 47:
					lpsz_ = lpchNext;
					break;
				case 58:
					lpsz_ = lpchNext;
					break;
				}
				lpsz = lpchNext;
			} while ((*lpchNext != 0));
		}
		// The byte distance is halved to give a character count, because each unit is 2 bytes.
		return ((uint)((uint)(byte*)lpsz_ - (uint)(byte*)lpszPathName) >> 1);
	}

	/// <summary>
	/// Wide-string step that never moves past the terminating zero, so repeated calls at the end of
	/// a string stay on the terminator.
	/// </summary>
	public static ushort* CharNextO(ushort* lp)
	{
		byte* next;
		if ((*lp != 0))
		{
			next = (byte*)lp + 2;
		}
		else
		{
			next = (byte*)lp;
		}
		return (ushort*)((void*)next);
	}

	public static ushort* CComBSTRGet(ATL.CComBSTR* h)
	{
		return (ushort*)h->m;
	}

	public static ITypeLib* TypeLibPtrGet(ATL.TypeLibPtr* h)
	{
		return (ITypeLib*)h->h;
	}

	/// <summary>
	/// h-&gt;m holds the critical section and h-&gt;p whether this lock object currently owns it.
	/// With bInitialLock false the section is recorded but not entered.
	/// </summary>
	public static ATL.CritSecLock* CritSecLockConstruct(ATL.CritSecLock* h, ATL.CComCriticalSection* cs, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bInitialLock)
	{
		h->m = (int)cs;
		h->p = false;
		if (bInitialLock)
		{
			Module.EnterCriticalSection((_RTL_CRITICAL_SECTION*)cs);
			h->p = true;
		}
		return h;
	}

	public static ATL.CAtlException* CAtlExceptionConstruct(ATL.CAtlException* h, int hr)
	{
		h->m_hr = hr;
		return h;
	}

	/// <summary>
	/// Leaves only when p is set, so a lock released early through CritSecLockUnlock is not left
	/// twice.
	/// </summary>
	public static void CritSecLockDestruct(ATL.CritSecLock* h)
	{
		if (h->p)
		{
			Module.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)h->m);
			h->p = false;
		}
	}

	/// <summary>
	/// Always returns S_OK; EnterCriticalSection blocks until the section is free.
	/// </summary>
	public static int CritSecLockLock(ATL.CritSecLock* h)
	{
		Module.EnterCriticalSection((_RTL_CRITICAL_SECTION*)h->m);
		h->p = true;
		return 0;
	}

	public static int CriticalSectionLock(ATL.CComCriticalSection* h)
	{
		Module.EnterCriticalSection((_RTL_CRITICAL_SECTION*)h);
		return 0;
	}

	/// <summary>
	/// Stores the handle as a 32-bit int, so resource lookups use whatever instance this last set.
	/// </summary>
	public static void SetResourceInstance(CAddInModule* h, HINSTANCE__* hInstance)
	{
		h->m_hInstResource = (int)hInstance;
	}

	/// <summary>
	/// No argument array is passed. Whether the exception is continuable depends on
	/// dwExceptionFlags.
	/// </summary>
	public static void RaiseAtlException(uint dwExceptionCode, uint dwExceptionFlags)
	{
		Module.RaiseException(dwExceptionCode, dwExceptionFlags, 0, (uint*)0);
	}

	public static int CriticalSectionTerm(ATL.CComCriticalSection* h)
	{
		Module.DeleteCriticalSection((_RTL_CRITICAL_SECTION*)h);
		return 0;
	}

	/// <summary>
	/// InitializeCriticalSection can raise a structured exception when memory is low. The catch
	/// turns code 0xC0000017 (STATUS_NO_MEMORY) into E_OUTOFMEMORY and any other code into E_FAIL,
	/// and success returns 0.
	/// </summary>
	public static int CriticalSectionInit(ATL.CComCriticalSection* h)
	{
		int result = 0;
		try
		{
			Module.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)h);
		}
		catch
		{
			if (-1073741801 != System.Runtime.InteropServices.Marshal.GetExceptionCode())
			{
				result = -2147467259;
			}
			else
			{
				result = -2147024882;
			}
		}
		return result;
	}

	/// <summary>
	/// The module lock count lives at byte offset 8 of CAtlModule. Increment and decrement are
	/// atomic and return the new count, so a caller sees 0 when the last lock is released.
	/// </summary>
	public static int ModuleLock(ATL.CAtlModule* h)
	{
		return Module.InterlockedIncrement((int*)((byte*)h + 8));
	}

	public static int ModuleUnlock(ATL.CAtlModule* h)
	{
		return Module.InterlockedDecrement((int*)((byte*)h + 8));
	}

	/// <summary>
	/// A plain read, so the value may be outdated by the time the caller uses it.
	/// </summary>
	public static int ModuleGetLockCount(ATL.CAtlModule* h)
	{
		return *(int*)((byte*)h + 8);
	}

	/// <summary>
	/// Runs the registry script stored as resource 101 through the module, registering when
	/// bRegister is nonzero and unregistering otherwise.
	/// </summary>
	public static int UpdateConnectRegistry(int bRegister)
	{
		return UpdateRegistryFromResourceS(_pAtlModule, 101, bRegister, 0);
	}

	/// <summary>
	/// A plain, non-atomic increment, unlike ModuleLock, so CConnect reference counts are safe only
	/// on one thread or apartment.
	/// </summary>
	public static void ConnectIncrementRef(CConnect* h)
	{
		h->m_dwRef++;
	}

	public static void ConnectDecrementRef(CConnect* h)
	{
		h->m_dwRef--;
	}

	public static int ConnectFinalConstruct(CConnect* h)
	{
		return 0;
	}

	public static ATL.RefCounter* RefCounterInit(ATL.RefCounter* h)
	{
		h->h = 0;
		return h;
	}

	public static IDispatch* DispatchConstruct(IDispatch* h)
	{
		return h;
	}

	/// <summary>
	/// The add-in ignores add-in list changes and always reports success.
	/// </summary>
	public static int OnAddInsUpdate(CConnect* h, tagSAFEARRAY** custom)
	{
		return 0;
	}

	/// <summary>
	/// m_hEntryPoint holds the integer form of a GCHandle allocated elsewhere. Its target gets a
	/// late-bound call to a public method named StartupComplete with no arguments. An unallocated
	/// handle or a target without that method makes the cast or InvokeMember throw instead of
	/// returning 0.
	/// </summary>
	public static int OnStartupComplete(CConnect* h, tagSAFEARRAY** custom)
	{
		System.IntPtr handle = new System.IntPtr(h->m_hEntryPoint);
		System.Runtime.InteropServices.GCHandle o = (System.Runtime.InteropServices.GCHandle)handle;

		o.Target.GetType().InvokeMember("StartupComplete", System.Reflection.BindingFlags.InvokeMethod, null, o.Target, null);
		return 0;
	}

	/// <summary>
	/// Works like OnStartupComplete through the same GCHandle, but calls BeginShutdown, so the
	/// handle must still be allocated when the host begins shutting down.
	/// </summary>
	public static int OnBeginShutdown(CConnect* h, tagSAFEARRAY** custom)
	{
		System.IntPtr handle = new System.IntPtr(h->m_hEntryPoint);
		System.Runtime.InteropServices.GCHandle o = (System.Runtime.InteropServices.GCHandle)handle;

		o.Target.GetType().InvokeMember("BeginShutdown", System.Reflection.BindingFlags.InvokeMethod, null, o.Target, null);
		return 0;
	}

	public static IDispatch* DispatchPtrGet(ATL.DispatchPtr* h)
	{
		return (IDispatch*)h->h;
	}

	public static sbyte* GetConnectObjectDescription()
	{
		return null;
	}

	/// <summary>
	/// Reports that one type info is available through GetTypeInfo; a null out pointer gives
	/// E_POINTER and writes nothing.
	/// </summary>
	public static int ConnectGetTypeInfoCount(ATL.ConnectDispatch* h, uint* pctinfo)
	{
		if ((pctinfo == null))
		{
			return -2147467261;
		}
		pctinfo[0] = 1;
		return 0;
	}

	/// <summary>
	/// pv is the outer IUnknown for aggregation. Without one, the object is created normally. With
	/// one, the call fails with CLASS_E_NOAGGREGATION and *ppv is nulled first, so callers never
	/// see a stale pointer; a null ppv there gives E_POINTER instead.
	/// </summary>
	public static int CreateConnectInstance(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((pv == null))
		{
			result = CreateConnectObject(null, riid, ppv);
		}
		else if ((ppv == null))
		{
			result = -2147467261;
		}
		else
		{
			*ppv = null;
			result = -2147221232;
		}
		return result;
	}

	/// <summary>
	/// Used where creation must always be refused: E_POINTER when ppv is null, otherwise
	/// CLASS_E_NOAGGREGATION with *ppv cleared.
	/// </summary>
	public static int CreateFailInstance(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((ppv == null))
		{
			result = -2147467261;
		}
		else
		{
			*ppv = null;
			result = -2147221232;
		}
		return result;
	}

	public static IClassFactory* ClassFactoryConstruct(IClassFactory* h)
	{
		return h;
	}

	/// <summary>
	/// A plain increment of the count at h-&gt;na; the new count is returned as a COM AddRef value.
	/// </summary>
	public static uint ClassFactoryAddRef(ATL.an* h)
	{
		h->na++;
		return (uint)h->na;
	}

	/// <summary>
	/// The owned critical section begins 4 bytes into the owner.
	/// </summary>
	public static void CriticalSectionOwnerTerm(ATL.CriticalSectionOwner* h)
	{
		Module.DeleteCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)h + 4));
	}

	public static void SetVoid(ATL.CComObjectRootBase* h, void* p)
	{
		return;
	}

	public static void AutoCriticalSectionDestruct(ATL.CComAutoCriticalSection* h)
	{
		Module.DeleteCriticalSection((_RTL_CRITICAL_SECTION*)h);
	}

	public static void FinalRelease(ATL.CComObjectRootBase* h)
	{

	}

	public static int FinalConstruct(ATL.CComObjectRootBase* h)
	{
		return 0;
	}

	public static int AtlFinalConstruct(ATL.CComObjectRootBase* h)
	{
		return 0;
	}

	public static void AtlFinalRelease(ATL.CComObjectRootBase* h)
	{

	}

	/// <summary>
	/// Stores the opaque pointer passed by the module as a 32-bit int.
	/// </summary>
	public static void ClassFactorySetVoid(ATL.CComClassFactory* h, void* p)
	{

		h->hv = (int)p;
	}

	public static HINSTANCE__* GetModuleInstance(ATL.CAtlBaseModule* h)
	{
		return (HINSTANCE__*)h->b;
	}

	/// <summary>
	/// Frees the BSTR held by one name-to-DISPID cache entry.
	/// </summary>
	public static void StringDispIdDestruct(ATL.CComTypeInfoHolder.stringdispid* h)
	{
		Module.SysFreeString((ushort*)h->a);
	}


	public static IDispatch** DispatchPtrAddress(ATL.DispatchPtr* h)
	{
		return (IDispatch**)h;
	}

	public static void ObjectMain(
	[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)
		] bool bRegister)
	{
	}


	public static ATL._ATL_CATMAP_ENTRY* GetCategoryMap()
	{
		return null;
	}

	public static IUnknown* UnknownConstruct(IUnknown* h)
	{
		return h;
	}

	/// <summary>
	/// Starts the object reference count at zero; the first AddRef makes it one.
	/// </summary>
	public static ATL.CComObjectRootBase* ObjectRootBaseConstruct(ATL.CComObjectRootBase* h)
	{
		h->h = 0;
		return h;
	}

	/// <summary>
	/// Returns the count after decrementing, as an unsigned value; a caller can treat 0 as the
	/// point where the object may be destroyed.
	/// </summary>
	public static uint RefCounterDecrement(ATL.RefCounter* h)
	{
		h->h--;
		return (uint)h->h;
	}

	/// <summary>
	/// Works on a raw counter. Decrementing 0 gives -1, which is returned as 4294967295.
	/// </summary>
	public static uint DecrementCounter(int* h)
	{
		(*h)--;
		return (uint)*h;
	}

	public static uint RefCounterIncrement(ATL.RefCounter* h)
	{
		h->h++;
		return (uint)h->h;
	}

	public static uint IncrementCounter(int* h)
	{
		(*h)++;
		return (uint)*h;
	}

	public static IRegistrarBase* RegistrarBaseConstruct(IRegistrarBase* h)
	{
		return h;
	}

	/// <summary>
	/// This registrar object is not exposed through COM queries. AddRef and Release return fixed
	/// values, so its lifetime is not governed by reference counts.
	/// </summary>
	public static int RegObjectQueryInterface(ATL.CRegObject* h, _GUID* param0, void** param1)
	{
		return -2147467263;
	}

	public static uint RegObjectAddRef(ATL.CRegObject* h)
	{
		return 1;
	}

	public static uint RegObjectRelease(ATL.CRegObject* h)
	{
		return 0;
	}

	/// <summary>
	/// The replacement list is the CExpansionVector that starts 4 bytes into the registrar object.
	/// </summary>
	public static int RegObjectClearReplacements(ATL.CRegObject* h)
	{
		return ExpansionVectorClearReplacements((ATL.CExpansionVector*)((byte*)h + 4));
	}

	/// <summary>
	/// Lock and unlock on the fake critical section do nothing and report S_OK, for single-threaded
	/// use.
	/// </summary>
	public static int FakeCriticalSectionLock(ATL.CComFakeCriticalSection* h)
	{
		return 0;
	}

	/// <summary>
	/// h-&gt;m points to the key array, h-&gt;n to the parallel value array, and h-&gt;o holds the
	/// entry count; each slot is a 4-byte pointer.
	/// </summary>
	public static int SimpleMapGetSize(ATL.SimpleMap* h)
	{
		return h->o;
	}

	/// <summary>
	/// Returns the address of the key slot, not the key. An index outside 0 to o-1 raises a
	/// noncontinuable structured exception with code 0xC000008C (array bounds exceeded).
	/// </summary>
	public static sbyte** SimpleMapGetKeyAt(ATL.SimpleMap* h, int nIndex)
	{
		if (((nIndex >= 0) && (nIndex < h->o)))
		{
			return (sbyte**)((nIndex * 4) + h->m);
		}
		Module.RaiseException(3221225612, 1, 0, null);
		return null;
	}

	/// <summary>
	/// Same bounds rule as SimpleMapGetKeyAt, applied to the value array.
	/// </summary>
	public static ushort** SimpleMapGetValueAt(ATL.SimpleMap* h, int nIndex)
	{
		if (((nIndex >= 0) && (nIndex < h->o)))
		{
			return (ushort**)((nIndex * 4) + h->n);
		}
		Module.RaiseException(3221225612, 1, 0, null);
		return null;
	}

	/// <summary>
	/// Frees both arrays but not the strings their slots point to; those belong to whoever added
	/// them.
	/// </summary>
	public static void SimpleMapRemoveAll(ATL.SimpleMap* h)
	{
		uint temp = (uint)h->m;
		if (temp != 0)
		{
			Module.free((void*)temp);
			h->m = 0;
		}
		temp = (uint)h->n;
		if (temp != 0)
		{
			Module.free((void*)temp);
			h->n = 0;
		}
		h->o = 0;
	}

	public static int FakeCriticalSectionUnlock(ATL.CComFakeCriticalSection* h)
	{
		return 0;
	}

	/// <summary>
	/// Zeroes all three fields of the expansion vector so it starts empty.
	/// </summary>
	public static ATL.CExpansionVector* ExpansionVectorConstruct(ATL.CExpansionVector* h)
	{
		h->h = 0;
		h->na = 0;
		h->ma = 0;
		return h;
	}

	public static ATL.SimpleMap* SimpleMapConstruct(ATL.SimpleMap* h)
	{
		h->m = 0;
		h->n = 0;
		h->o = 0;
		return h;
	}

	/// <summary>
	/// Identical to SimpleMapRemoveAll, so the map is empty and reusable afterwards.
	/// </summary>
	public static void SimpleMapDestruct(ATL.SimpleMap* h)
	{
		uint temp = (uint)h->m;
		if (temp != 0)
		{
			Module.free((void*)temp);
			h->m = 0;
		}
		temp = (uint)h->n;
		if (temp != 0)
		{
			Module.free((void*)temp);
			h->n = 0;
		}
		h->o = 0;
	}

	/// <summary>
	/// Copies the wide string lp into lpDest and doubles every single quote (code 39). For example,
	/// "it's" becomes "it''s". lpDest must have room for up to twice the source length plus the
	/// terminator, and an empty source yields just a terminator.
	/// </summary>
	public static void EscapeQuotes(ushort* lpDest, ushort* lp)
	{
		ushort q = *lp;
		if ((q != 0))
		{
			do
			{
				*lpDest = q;

				lpDest = (ushort*)((uint)(byte*)lpDest + 2);
				// The check reads the source unit just copied, so the extra quote lands right
				// after it.
				if ((*lp == 39))
				{
					*(ushort*)(lpDest) = 39;
					lpDest = (ushort*)((uint)(byte*)lpDest + 2);
				}
				lp = (ushort*)((uint)(byte*)lp + 2);
				q = *lp;
			} while ((q != 0));
		}
		*(ushort*)(lpDest) = 0;
	}

	/// <summary>
	/// Grows both arrays to o+1 slots before writing the pair. For example, with o=2 each realloc
	/// asks for 12 bytes. Failure returns 0 with o unchanged. If only the value realloc fails, the
	/// key array stays enlarged, which is harmless because o still bounds every read.
	/// </summary>
	public static int SimpleMapAdd(ATL.SimpleMap* h, sbyte** key, ushort** val)
	{
		void* p = (void*)h->m;
		sbyte** p_key_new = (sbyte**)Module.realloc(p, ((uint)(h->o * 4 + 4)));
		if ((p_key_new == null))
		{
			return 0;
		}
		// The field is updated right after the first realloc succeeds, because realloc may have
		// moved or released the old block.
		h->m = (int)p_key_new;
		p = (void*)h->n;
		ushort** p_val_new = (ushort**)Module.realloc(p, ((uint)(h->o * 4 + 4)));
		if ((p_val_new == null))
		{
			return 0;
		}
		h->n = (int)p_val_new;
		// Store the pair before counting it, so o never covers an unwritten slot.
		SimpleMapSetAtIndex(h, h->o, key, val);
		h->o++;
		return 1;
	}

	/// <summary>
	/// Writes the key and value pointers into slot nIndex of the two arrays without any bounds
	/// check. The finally blocks call the placement deletes only when a store did not complete, and
	/// those deletes do nothing.
	/// </summary>
	public static void SimpleMapSetAtIndex(ATL.SimpleMap* h, int nIndex, sbyte** key, ushort** val)
	{
		int l = nIndex * 4;
		ATL.SimpleMap.KeyWrapper* p_dest = (ATL.SimpleMap.KeyWrapper*)(l + h->m);
		bool keyStored = false;
		try
		{
			if ((p_dest != null))
			{
				*(sbyte**)(p_dest) = *key;
			}
			keyStored = true;
		}
		finally
		{
			if (!keyStored)
			{
				PlacementDeleteKey(p_dest, (sbyte**)(h->m + nIndex * 4));
			}
		}
		ATL.SimpleMap.ValueWrapper* p_dest_1 = (ATL.SimpleMap.ValueWrapper*)(h->n + l);
		bool valueStored = false;
		try
		{
			if ((p_dest_1 != null))
			{
				*(ushort**)(p_dest_1) = *val;
			}
			valueStored = true;
		}
		finally
		{
			if (!valueStored)
			{
				PlacementDeleteValue(p_dest_1, (ushort**)(h->n + nIndex * 4));
			}
		}
	}

	/// <summary>
	/// Placement-new form: no memory is allocated and the given slot address is returned as the
	/// object location.
	/// </summary>
	public static void* PlacementNewKey(uint bytes, sbyte** p)
	{
		return p;
	}

	public static void PlacementDeleteKey(void* param0, sbyte** param1)
	{

	}


	/// <summary>
	/// Copies the key pointer by value; the string it points to is not duplicated.
	/// </summary>
	public static ATL.SimpleMap.KeyWrapper* KeyWrapperConstruct(ATL.SimpleMap.KeyWrapper* h, sbyte** _t)
	{
		h->m = *(int*)_t;
		return h;
	}

	public static void* PlacementNewValue(uint bytes, ushort** p)
	{
		return p;
	}

	public static void PlacementDeleteValue(void* param0, ushort** param1)
	{

	}


	public static ATL.SimpleMap.ValueWrapper* ValueWrapperConstruct(ATL.SimpleMap.ValueWrapper* h, ushort** _t)
	{
		h->m = *(int*)_t;
		return h;
	}

	/// <summary>
	/// h-&gt;ma remembers the registrar that owns the replacement map; h-&gt;m starts at zero.
	/// </summary>
	public static ATL.CRegParser* RegParserConstruct(ATL.CRegParser* h, ATL.CRegObject* pRegObj)
	{
		h->ma = (int)pRegObj;
		h->m = 0;
		return h;
	}

	public static ATL.CharTempBuffer* CharTempBufferConstruct(ATL.CharTempBuffer* h)
	{
		h->m = 0;
		return h;
	}

	/// <summary>
	/// Frees only when the buffer is not the inline storage 4 bytes into the object. A never-used
	/// buffer has m == 0, and free on null does nothing.
	/// </summary>
	public static void CharTempBufferDestruct(ATL.CharTempBuffer* h)
	{
		if (((sbyte*)h->m != (byte*)h + 4))
		{
			CharTempBufferFreeHeap(h);
		}
	}

	public static void CharTempBufferFreeHeap(ATL.CharTempBuffer* h)
	{
		Module.free((void*)h->m);
	}

	/// <summary>
	/// Requests up to 1024 units use the inline storage at h+4, and larger ones go to the heap. A
	/// later call replaces m without freeing an earlier heap block, so allocate at most once per
	/// buffer.
	/// </summary>
	public static sbyte* CharTempBufferAllocate(ATL.CharTempBuffer* h, uint nElements)
	{
		if ((nElements > 1024))
		{
			CharTempBufferAllocateHeap(h, nElements);
		}
		else
		{
			h->m = (int)((uint)(byte*)h + 4);
		}
		return (sbyte*)h->m;
	}

	public static sbyte* CharTempBufferAllocateBytes(ATL.CharTempBuffer* h, uint nBytes)
	{
		if ((nBytes > 1024))
		{
			CharTempBufferAllocateHeap(h, nBytes);
		}
		else
		{
			h->m = (int)((uint)(byte*)h + 4);
		}
		return (sbyte*)h->m;
	}

	/// <summary>
	/// A failed malloc goes through AtlThrow with E_OUTOFMEMORY.
	/// </summary>
	public static void CharTempBufferAllocateHeap(ATL.CharTempBuffer* h, uint nBytes)
	{
		sbyte* ptr_ = (sbyte*)Module.malloc(nBytes);
		if ((ptr_ == null))
		{
			AtlThrow(-2147024882);
		}
		h->m = (int)ptr_;
	}

	/// <summary>
	/// The parse buffer's storage at h-&gt;ma comes from the COM task allocator and is released
	/// through CoTaskMemFree, unless ParseBufferDetach has already handed it on.
	/// </summary>
	public static void ParseBufferDestruct(ATL.CRegParser.CParseBuffer* h)
	{
		Module.CoTaskMemFree((void*)h->ma);
	}

	/// <summary>
	/// Finds the first ch in an ANSI string. It steps with CharNextA so the trail byte of a
	/// double-byte character is never taken as a match. Returns null for a null string, for no
	/// match, or when ch is 0.
	/// </summary>
	public static sbyte* FindChar(sbyte* lpsz, sbyte ch)
	{
		sbyte ch_;
		sbyte* p = null;
		if ((lpsz == null))
		{
			return null;
		}
		ch_ = *lpsz;
		while ((ch_ != 0))
		{
			if ((ch_ == ch))
			{
				p = lpsz;
				break;
			}
			lpsz = Module.CharNextA(lpsz);
			ch_ = *lpsz;
		}
		return p;
	}

	/// <summary>
	/// Registry key names are compared without regard to case, so "CLSID" and "clsid" match.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public static bool IsEqualKey(sbyte* k1, sbyte* k2)
	{
		return (Module.lstrcmpiA(k1, k2) == 0);
	}

	/// <summary>
	/// CharNextA gives the byte width of the current character: 1 for single-byte, 2 for a DBCS
	/// pair. That width is copied.
	/// </summary>
	public static int ParseBufferAddChar(ATL.CRegParser.CParseBuffer* h, sbyte* pch)
	{
		int len = (((int)Module.CharNextA(pch)) - ((int)pch));
		return ParseBufferAddString(h, pch, len);
	}

	/// <summary>
	/// Hands the buffer to the caller and resets position and size, so ParseBufferDestruct frees
	/// nothing. The caller must free the result with CoTaskMemFree.
	/// </summary>
	public static sbyte* ParseBufferDetach(ATL.CRegParser.CParseBuffer* h)
	{
		int b = h->ma;
		h->ma = 0;
		h->h = 0;
		h->na = 0;
		return (sbyte*)b;
	}


	/// <summary>
	/// Only tab, line feed, carriage return and space count as whitespace in registry scripts.
	/// </summary>
	public static int IsSpace(ATL.CRegParser* h, sbyte ch)
	{
		switch (ch)
		{
		case 9:
		case 10:
		case 13:
		case 32:
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// The message id is ignored; every parse error reports DISP_E_EXCEPTION.
	/// </summary>
	public static int GenerateError(ATL.CRegParser* h, uint param0)
	{
		return -2147352567;
	}

	public static int CRegKeyDeleteValue(ATL.CRegKey* h, sbyte* lpszValue)
	{
		return Module.RegDeleteValueA((HKEY__*)h->m, lpszValue);
	}

	/// <summary>
	/// The byte count includes the terminator, so "abc" is written as 4 bytes. The key must be
	/// open.
	/// </summary>
	public static int CRegKeySetStringValue(ATL.CRegKey* h, sbyte* pszValueName, sbyte* pszValue, uint dwType)
	{

		return Module.RegSetValueExA((HKEY__*)h->m, pszValueName, 0, dwType, (byte*)pszValue, (uint)(Module.lstrlenA(pszValue) + 1));
	}

	public static ATL.SmallTempBuffer* SmallTempBufferConstruct(ATL.SmallTempBuffer* h)
	{
		h->m = 0;
		return h;
	}

	/// <summary>
	/// Same inline-or-heap rule as CharTempBufferDestruct, with a 256-unit inline limit.
	/// </summary>
	public static void SmallTempBufferDestruct(ATL.SmallTempBuffer* h)
	{
		if (((sbyte*)h->m != (byte*)h + 4))
		{
			SmallTempBufferFreeHeap(h);
		}
	}

	public static void SmallTempBufferFreeHeap(ATL.SmallTempBuffer* h)
	{
		Module.free((void*)h->m);
	}

	/// <summary>
	/// Inline storage at h+4 serves requests of up to 256 units, and anything larger goes through
	/// SmallTempBufferAllocateHeap.
	/// </summary>
	public static sbyte* SmallTempBufferAllocate(ATL.SmallTempBuffer* h, uint nElements)
	{
		if ((nElements > 256))
		{
			SmallTempBufferAllocateHeap(h, nElements);
		}
		else
		{
			h->m = (int)((uint)(byte*)h + 4);
		}
		return (sbyte*)h->m;
	}

	public static sbyte* SmallTempBufferAllocateBytes(ATL.SmallTempBuffer* h, uint nBytes)
	{
		if ((nBytes > 256))
		{
			SmallTempBufferAllocateHeap(h, nBytes);
		}
		else
		{
			h->m = (int)((uint)(byte*)h + 4);
		}
		return (sbyte*)h->m;
	}

	public static void SmallTempBufferAllocateHeap(ATL.SmallTempBuffer* h, uint nBytes)
	{
		sbyte* ptr_ = (sbyte*)Module.malloc(nBytes);
		if ((ptr_ == null))
		{
			AtlThrow(-2147024882);
		}
		h->m = (int)ptr_;
	}

	/// <summary>
	/// Walks a double-zero-terminated list to size it. For example, "a\0bc\0\0" gives pieces of 2,
	/// 3 and 1 bytes, 6 in all, so the final empty terminator is stored too. Type 7 is
	/// REG_MULTI_SZ.
	/// </summary>
	public static int CRegKeySetMultiStringValue(ATL.CRegKey* h, sbyte* pszValueName, sbyte* pszValue)
	{
		uint cbData = 0;
		uint cbString;
		sbyte* psz = pszValue;
		do
		{
			cbString = (uint)(Module.lstrlenA(psz) + 1);
			psz = psz + cbString * 1;
			// The loop ends after adding the empty string's single zero byte, when cbString is 1.
			cbData += cbString;
		} while ((cbString != 1));

		return Module.RegSetValueExA((HKEY__*)h->m, pszValueName, 0, 7, (byte*)pszValue, cbData);
	}

	public static sbyte* SmallTempBufferGet(ATL.SmallTempBuffer* h)
	{
		return (sbyte*)h->m;
	}

	public static ATL.ByteTempBuffer* ByteTempBufferConstruct(ATL.ByteTempBuffer* h)
	{
		h->m = 0;
		return h;
	}

	/// <summary>
	/// Same layout as the other temp buffers: inline bytes begin 4 bytes in, and m points either
	/// there or to a heap block.
	/// </summary>
	public static void ByteTempBufferDestruct(ATL.ByteTempBuffer* h)
	{
		if (((byte*)h->m != (byte*)h + 4))
		{
			ByteTempBufferFreeHeap(h);
		}
	}

	public static void ByteTempBufferFreeHeap(ATL.ByteTempBuffer* h)
	{
		Module.free((void*)h->m);
	}

	/// <summary>
	/// Inline for up to 256 bytes, heap above that, with AtlThrow on heap failure.
	/// </summary>
	public static byte* ByteTempBufferAllocate(ATL.ByteTempBuffer* h, uint nElements)
	{
		if ((nElements > 256))
		{
			ByteTempBufferAllocateHeap(h, nElements);
		}
		else
		{
			h->m = (int)((uint)(byte*)h + 4);
		}
		return (byte*)h->m;
	}

	public static byte* ByteTempBufferAllocateBytes(ATL.ByteTempBuffer* h, uint nBytes)
	{
		if ((nBytes > 256))
		{
			ByteTempBufferAllocateHeap(h, nBytes);
		}
		else
		{
			h->m = (int)((uint)(byte*)h + 4);
		}
		return (byte*)h->m;
	}

	public static void ByteTempBufferAllocateHeap(ATL.ByteTempBuffer* h, uint nBytes)
	{
		byte* ptr_ = (byte*)Module.malloc(nBytes);
		if ((ptr_ == null))
		{
			AtlThrow(-2147024882);
		}
		h->m = (int)ptr_;
	}

	/// <summary>
	/// Maps '0'-'9' to 0-9, 'A'-'F' to 10-15 (for example 'C', 67, minus 55 gives 12) and 'a'-'f'
	/// the same way via 87. Any other character returns 0, which callers cannot tell apart from
	/// '0'.
	/// </summary>
	public static byte HexCharToByte(sbyte ch)
	{
		switch (ch)
		{
		case 48:
		case 49:
		case 50:
		case 51:
		case 52:
		case 53:
		case 54:
		case 55:
		case 56:
		case 57:
		return ((byte)(ch - 48));
		case 65:
		case 66:
		case 67:
		case 68:
		case 69:
		case 70:
		return ((byte)(ch - 55));
		case 97:
		case 98:
		case 99:
		case 100:
		case 101:
		case 102:
		return ((byte)(ch - 87));
		}
		return 0;
	}

	public static byte* ByteTempBufferGet(ATL.ByteTempBuffer* h)
	{
		return (byte*)h->m;
	}

	/// <summary>
	/// Overwrites the handle without closing the old one, so Close or Detach any earlier key first.
	/// </summary>
	public static void CRegKeyAttach(ATL.CRegKey* h, HKEY__* hKey)
	{
		h->m = (int)hKey;
	}

	/// <summary>
	/// Gives up ownership; the caller must close the returned key.
	/// </summary>
	public static HKEY__* CRegKeyDetach(ATL.CRegKey* h)
	{
		HKEY__* result = (HKEY__*)h->m;
		h->m = 0;
		return result;
	}

	/// <summary>
	/// Values that are zero or negative as an int, that is success or already-formed HRESULTs, pass
	/// through. Others keep their low 16 bits under the Win32 facility. For example, 2 becomes
	/// 0x80070002, or -2147024894.
	/// </summary>
	public static int HresultFromWin32(uint nError)
	{
		uint result;
		if ((((int)nError) <= 0))
		{
			result = nError;
		}
		else
		{
			result = ((nError & 65535) | 0x80070000);
		}
		return ((int)result);
	}

	public static sbyte* CharTempBufferGet(ATL.CharTempBuffer* h)
	{
		return (sbyte*)h->m;
	}

	public static ATL.ObjectPtr* InitializeObjectPtr(ATL.ObjectPtr* h)
	{
		h->h = 0;
		return h;
	}

	public static ATL.DispatchPtr* DispatchPtrInit(ATL.DispatchPtr* h)
	{
		h->h = 0;
		return h;
	}

	/// <summary>
	/// Same as UpdateConnectRegistry, but for the registry script in resource 103 of the document
	/// handler.
	/// </summary>
	public static int UpdateDocHandlerRegistry(int bRegister)
	{
		return UpdateRegistryFromResourceS(_pAtlModule, 103, bRegister, 0);
	}

	/// <summary>
	/// Non-atomic increment, like the CConnect counterpart.
	/// </summary>
	public static void DocHandlerIncrementRef(CSmartBarDocHandler* h)
	{
		h->m_dwRef++;
	}

	public static void DocHandlerDecrementRef(CSmartBarDocHandler* h)
	{
		h->m_dwRef--;
	}

	public static ATL.DocHandlerDispatch* DocHandlerDispatchConstruct(ATL.DocHandlerDispatch* h)
	{
		return h;
	}

	public static ISmartBarDocHandler* DocHandlerInterfaceConstruct(ISmartBarDocHandler* h)
	{
		return h;
	}

	public static sbyte* GetDocHandlerObjectDescription()
	{
		return null;
	}

	public static int DocHandlerGetTypeInfoCount(ATL.DocHandlerDispatch* h, uint* pctinfo)
	{
		if ((pctinfo == null))
		{
			return -2147467261;
		}
		pctinfo[0] = 1;
		return 0;
	}

	/// <summary>
	/// Same contract as ConnectGetTypeInfoCount: one type info, E_POINTER on a null out pointer.
	/// </summary>
	public static int SmartDocumentGetTypeInfoCount(ATL.SmartDocumentDispatch* h, uint* pctinfo)
	{
		if ((pctinfo == null))
		{
			return -2147467261;
		}
		pctinfo[0] = 1;
		return 0;
	}

	public static SmartDocumentPtr* SmartDocumentPtrInit(SmartDocumentPtr* h)
	{
		h->h = 0;
		return h;
	}

	/// <summary>
	/// A null smart-document pointer raises a COM error exception with E_POINTER through
	/// _com_issue_error before any member call can go through it.
	/// </summary>
	public static ISmartDocument* SmartDocumentPtrArrow(SmartDocumentPtr* h)
	{
		if (h->h == 0)
		{
			Module._com_issue_error(-2147467261);
		}
		return (ISmartDocument*)h->h;
	}

	/// <summary>
	/// Unlike CreateConnectInstance, this supports aggregation: a non-null outer unknown builds the
	/// aggregated form of the document handler.
	/// </summary>
	public static int CreateDocHandlerInstance(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((pv == null))
		{
			result = CreateDocHandlerObject(null, riid, ppv);
		}
		else
		{
			result = CreateDocHandlerAggObject(pv, riid, ppv);
		}
		return result;
	}

	public static uint CachedObjectAddRef(ATL.CachedObject* h)
	{
		h->na++;
		return (uint)h->na;
	}

	/// <summary>
	/// The contained document handler sits 8 bytes into the wrapper and gets its own FinalConstruct
	/// result.
	/// </summary>
	public static int ContainedObjectFinalConstruct(ATL.ContainedObject* h)
	{
		return DocHandlerFinalConstruct((CSmartBarDocHandler*)((byte*)h + 8));
	}

	public static uint ContainedObjectAddRef(ATL.ContainedObject* h)
	{
		h->m++;
		return (uint)h->m;
	}

	/// <summary>
	/// Copies the source by byte length, so embedded zeros and odd byte counts survive. A null
	/// source gives a null copy. A failed allocation for a non-null source throws E_OUTOFMEMORY
	/// through AtlThrow.
	/// </summary>
	public static ATL.CComBSTR* CComBSTRConstruct(ATL.CComBSTR* h, ATL.CComBSTR* src)
	{
		int s;
		uint len = (uint)src->m;
		if (len == 0)
		{
			s = 0;
		}
		else
		{
			s = (int)Module.SysAllocStringByteLen((sbyte*)src->m, Module.SysStringByteLen((ushort*)len));
		}
		h->m = s;


		if (src->m != 0 && s == 0)
		{
			AtlThrow(-2147024882);
		}
		return h;
	}

	/// <summary>
	/// Returns a new BSTR that the caller owns and must free with SysFreeString; an empty wrapper
	/// returns null.
	/// </summary>
	public static ushort* CComBSTRCopy(ATL.CComBSTR* h)
	{
		uint len = (uint)h->m;
		if (len == 0)
		{
			return null;
		}
		return Module.SysAllocStringByteLen((sbyte*)h->m, Module.SysStringByteLen((ushort*)len));
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public static bool CComBSTRIsEmpty(ATL.CComBSTR* h)
	{
		return (h->m == 0);
	}

	/// <summary>
	/// The vt field is set to 0 (VT_EMPTY) before VariantCopy, so the copy never tries to clear
	/// uninitialised memory. A failed copy leaves vt 10 (VT_ERROR) with the HRESULT in the scode
	/// field at offset 8, so the failure stays in the value rather than being thrown.
	/// </summary>
	public static ATL.CComVariant* CComVariantCopyConstruct(ATL.CComVariant* h, ATL.CComVariant* varSrc)
	{
		((tagVARIANT*)h)->a = 0;
		int hr = Module.VariantCopy((tagVARIANT*)h, (tagVARIANT*)varSrc);
		if ((hr < 0))
		{

			((tagVARIANT*)h)->a = 10;
			*(int*)((byte*)h + 8) = hr;

		}
		return h;
	}

	public static int CComVariantCopy(ATL.CComVariant* h, tagVARIANT* pSrc)
	{
		return Module.VariantCopy((tagVARIANT*)h, pSrc);
	}

	/// <summary>
	/// Same error recording as the copy constructor, but without first marking the destination
	/// empty; VariantCopy clears whatever h already holds.
	/// </summary>
	public static void CComVariantInternalCopy(ATL.CComVariant* h, tagVARIANT* pSrc)
	{
		int hr = Module.VariantCopy((tagVARIANT*)h, pSrc);
		if ((hr < 0))
		{

			((tagVARIANT*)h)->a = 10;
			*(int*)((byte*)h + 8) = hr;

		}
	}

	/// <summary>
	/// Move construction: the source handle is cleared, so exactly one CHandle owns and later
	/// closes it.
	/// </summary>
	public static ATL.CHandle* CHandleConstruct(ATL.CHandle* p, ATL.CHandle* h)
	{
		p->m = null;
		void* h_ = h->m;
		h->m = null;
		p->m = h_;
		return p;
	}

	public static void CHandleAttach(ATL.CHandle* p, void* h)
	{
		p->m = h;
	}

	public static void* CHandleDetach(ATL.CHandle* h)
	{
		void* result = h->m;
		h->m = null;
		return result;
	}

	/// <summary>
	/// At offset 32 of the window module is a block of a pointer to the class-atom array and two
	/// counts. The array is freed and all three fields are zeroed, leaving an empty list.
	/// </summary>
	public static void WinModuleClearClassAtoms(ATL._ATL_WIN_MODULE70* lpWinModule)
	{
		ATL._ATL_WIN_MODULE70* p = (ATL._ATL_WIN_MODULE70*)((byte*)lpWinModule + 32);
		uint temp = *(uint*)p;
		if (temp != 0)
		{
			Module.free((void*)temp);
			*(int*)p = 0;
		}
		*(int*)((byte*)p + 4) = 0;
		*(int*)((byte*)p + 8) = 0;
	}

	/// <summary>
	/// Move construction for registry keys: key gives up its handle, so only h will close it.
	/// </summary>
	public static ATL.CRegKey* CRegKeyConstruct(ATL.CRegKey* h, ATL.CRegKey* key)
	{
		h->m = (int)0;
		HKEY__* hKey = (HKEY__*)key->m;
		key->m = 0;
		h->m = (int)hKey;
		return h;
	}

	/// <summary>
	/// Rejects a null module or one whose first int is not 44 with E_INVALIDARG. Otherwise it
	/// zeroes the field at offset 28 and returns the result of initialising the critical section at
	/// offset 4.
	/// </summary>
	public static int WinModuleInit(ATL._ATL_WIN_MODULE70* pWinModule)
	{
		if ((pWinModule == null))
		{
			return -2147024809;
		}
		if (*(int*)pWinModule != 44)
		{
			return -2147024809;
		}
		*(int*)((byte*)pWinModule + 28) = 0;
		return CriticalSectionInit((ATL.CComCriticalSection*)((byte*)pWinModule + 4));
	}

	/// <summary>
	/// Negative HRESULTs become COM error exceptions; success and S_FALSE-style positive codes pass
	/// silently.
	/// </summary>
	public static void CheckError(int hr)
	{
		if ((hr < 0))
		{
			Module._com_issue_error(hr);
		}
	}

	/// <summary>
	/// Shares the source's data block rather than copying the string, bumping the atomic reference
	/// count 8 bytes into it; a null block is shared as null.
	/// </summary>
	public static _bstr_t* BstrCopyConstruct(_bstr_t* h, _bstr_t* s)
	{
		int p = (int)s->m;
		h->m = (int)p;
		if (p != 0)
		{
			Module.InterlockedIncrement((int*)(p + 8));
		}
		return h;
	}

	public static void BstrAddRef(_bstr_t* h)
	{
		uint p = (uint)h->m;
		if (p != 0)
		{
			Module.InterlockedIncrement((int*)(p + 8));
		}
	}

	/// <summary>
	/// Returns the count by rereading it after the increment, so another thread's change in between
	/// can show up in the result.
	/// </summary>
	public static uint BstrDataAddRef(_bstr_t.Data_t* h)
	{
		int* p = (int*)((byte*)h + 8);
		Module.InterlockedIncrement(p);
		return (uint)*p;
	}

	/// <summary>
	/// VariantInit marks the destination empty before the copy; a failure throws a COM error
	/// through _com_issue_error rather than being stored as in the CComVariant form.
	/// </summary>
	public static _variant_t* VariantCopyConstruct(_variant_t* h, _variant_t* varSrc)
	{
		Module.VariantInit((tagVARIANT*)h);
		int hr = Module.VariantCopy((tagVARIANT*)h, (tagVARIANT*)varSrc);
		if ((hr < 0))
		{
			Module._com_issue_error(hr);
		}
		return h;
	}

	public static ATL.ShortArray* ShortArrayConstruct(ATL.ShortArray* h)
	{
		h->m = 0;
		h->n = 0;
		h->o = 0;
		return h;
	}


	/// <summary>
	/// h-&gt;m is the element block, h-&gt;n the element count and h-&gt;o is reset with it; the
	/// block is freed once and m zeroed, so a second call is harmless.
	/// </summary>
	public static void ShortArrayDestruct(ATL.ShortArray* h)
	{
		uint temp = (uint)h->m;
		if (temp != 0)
		{
			Module.free((void*)temp);
			h->m = 0;
		}
		h->n = 0;
		h->o = 0;
	}

	public static int ShortArrayGetSize(ATL.ShortArray* h)
	{
		return h->n;
	}

	public static void ShortArrayRemoveAll(ATL.ShortArray* h)
	{
		uint temp = (uint)h->m;
		if (temp != 0)
		{
			Module.free((void*)temp);
			h->m = 0;
		}
		h->n = 0;
		h->o = 0;
	}

	/// <summary>
	/// Elements are 2 bytes each, so index 3 lies 6 bytes past h-&gt;m. Out-of-range indexes raise
	/// the same bounds exception as SimpleMap.
	/// </summary>
	public static ushort* ShortArrayGetAt(ATL.ShortArray* h, int nIndex)
	{
		if (((nIndex >= 0) && (nIndex < h->n)))
		{
			return (ushort*)((nIndex * 2) + h->m);
		}
		Module.RaiseException(3221225612, 1, 0, null);
		return null;
	}
}
