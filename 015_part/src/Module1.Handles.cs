/*
 * Wraps raw native memory for several kinds of object. Most handle types are one pointer-sized
 * slot read through *(nint*)self: Assign* stores a pointer, Read* returns it, Reset* zeroes it and
 * Release* hands the slot to a helper. Checked Read* accessors raise _com_issue_error when the
 * slot is zero, while the Read*Pointer variants return the slot unchecked. Wide and narrow string
 * buffers are trimmed, compared and copied through CRT calls. A node tree keyed by WideString is
 * also built here, with iterators that step between nodes and node allocation capped so a
 * 48-byte-per-node size cannot overflow.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ATL;
using std;

internal partial class Module1
{
    /// <summary>
    /// Checked read: a zero slot goes to _com_issue_error before any cast, so callers never get a
    /// null interface through this path.
    /// </summary>
    internal static unsafe ISClusResType* ReadResTypePointer(ResourceTypeHandle* self)
    {
      if (*(nint*)self == 0)
        _com_issue_error(-2147467261);
      return (ISClusResType*) *(nint*)self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPointerNull(ResourceTypeHandle* self, int @null)
    {
      if (@null != 0)
        _com_issue_error(-2147467261);
      // Only the stored pointer is compared, so a handle whose slot is nonzero counts as non-null
      // even if that pointer is no longer valid.
      int num = *(nint*)self == 0 ? 1 : 0;
      return num != 0;
    }

    /// <summary>
    /// Overwrites the slot without calling ReleaseGroupResources on the previous pointer, so the
    /// caller must release it first if it held one.
    /// </summary>
    internal static unsafe GroupResourcesHandle* AssignGroupResources(
      GroupResourcesHandle* self,
      ISClusResGroupResources* pInterface,
      [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
      *(nint*)self = (nint) pInterface;
      // aboi runs after the store, so it acts on the new pointer. With fAddRef false the slot
      // takes the pointer as is.
      if (fAddRef)
        aboi(self);
      return self;
    }

    /// <summary>
    /// Passes the whole handle to aboh; the slot itself is not zeroed here.
    /// </summary>
    internal static unsafe void ReleaseGroupResources(GroupResourcesHandle* self) => aboh(self);

    internal static unsafe ISClusResGroupResources* ReadGroupResources(GroupResourcesHandle* self)
    {
      if (*(nint*)self == 0)
        _com_issue_error(-2147467261);
      return (ISClusResGroupResources*) *(nint*)self;
    }

    /// <summary>
    /// Same store-then-optional-call pattern as AssignGroupResources, with abok as the optional
    /// call.
    /// </summary>
    internal static unsafe TypeResourcesHandle* AssignTypeResources(
      TypeResourcesHandle* self,
      ISClusResTypeResources* pInterface,
      [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
      *(nint*)self = (nint) pInterface;
      if (fAddRef)
        abok(self);
      return self;
    }

    /// <summary>
    /// Hands the handle to aboj without clearing the slot.
    /// </summary>
    internal static unsafe void ReleaseTypeResources(TypeResourcesHandle* self) => aboj(self);

    internal static unsafe ISClusResTypeResources* ReadTypeResources(TypeResourcesHandle* self)
    {
      if (*(nint*)self == 0)
        _com_issue_error(-2147467261);
      return (ISClusResTypeResources*) *(nint*)self;
    }

    /// <summary>
    /// Same test as IsPointerNull, for an InterfaceHandle slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInterfacePointerNull(InterfaceHandle* self, int @null)
    {
      if (@null != 0)
        _com_issue_error(-2147467261);
      int num = *(nint*)self == 0 ? 1 : 0;
      return num != 0;
    }

    /// <summary>
    /// Returns whatever GUID pointer abom supplies; the GUID is not copied.
    /// </summary>
    internal static unsafe _GUID* GetResourceGuid()
    {
      _GUID* guid = abom();
      return guid;
    }

    /// <summary>
    /// Copies only the pointer-sized slot of s into self, bracketed by calls on self.
    /// </summary>
    internal static unsafe _bstr_t* AssignBstr(_bstr_t* self, _bstr_t* s)
    {
      // The identity check keeps tst from acting on the very object being copied from when self
      // and s are the same.
      if (self != s)
      {
        // tst runs on self's old contents before they are overwritten; tss then runs on the newly
        // copied slot.
        tst(self);
        *(nint*)self = *(nint*)s;
        tss(self);
      }
      return self;
    }

    /// <summary>
    /// Works on the buffer in three steps: reads the current length, obtains a writable pointer for
    /// that length, and commits the length back.
    /// </summary>
    internal static unsafe WideString* EmptyWideString(WideString* self)
    {
      int length = wnb((StringBuffer*) self);
      ushort* psz = wmc((StringBuffer*) self, length);
      // abud receives length + 1 elements, covering the characters plus one terminator slot; for
      // length 3 that is 4.
      abud(psz, (ulong) (length + 1));
      wmd((StringBuffer*) self, length);
      return self;
    }

    /// <summary>
    /// Finds where the final run of whitespace starts and cuts the string there. An empty string or
    /// one ending in a non-whitespace character is left unchanged.
    /// </summary>
    internal static unsafe WideString* TrimTrailingWhitespace(WideString* self)
    {
      ushort* trailStart;
      ushort* cursor = wor((StringBuffer*) self);
      // trailStart marks the start of the current whitespace run. wzj advances the cursor until
      // the terminating zero.
      for (trailStart = (ushort*) null; *cursor != (ushort) 0; cursor = wzj(cursor))
      {
        // Only the first whitespace character of a run sets trailStart; any later non-whitespace
        // character clears it. Interior spaces, as in "a b", therefore never cause a cut.
        if (IsWhitespaceChar(*cursor) != 0)
        {
          if (trailStart == null)
            trailStart = cursor;
        }
        else
          trailStart = (ushort*) null;
      }
      // Example: for "ab  " the run starts at index 2. The byte difference is 4, and shifting
      // right by 1 turns it into 2 characters, so wxz keeps 2.
      if (trailStart != null)
      {
        // Pointer subtraction is done in bytes, so the shift by 1 divides by the two-byte ushort
        // size to get a character count.
        int length = (int) unchecked ((long) (nint) trailStart - (long) (nint) wor((StringBuffer*) self) >> 1);
        wxz((StringBuffer*) self, length);
      }
      return self;
    }

    /// <summary>
    /// Compares str1 against the raw character pointer of str2 through CompareWideStrings, so it is
    /// subject to the same zjk check.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringsEqual(WideString* str1, WideString* str2) => CompareWideStrings(str1, vub((StringBuffer*) str2)) == 0;

    /// <summary>
    /// Empty means wnb reports a length of zero; the content is not examined.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEmptyBuffer(StringBuffer* self) => wnb(self) == 0;

    /// <summary>
    /// The source handle is not modified; only its slot value is passed to abtp, which performs the
    /// assignment on self.
    /// </summary>
    internal static unsafe DatabaseRef* AssignDatabaseRef(DatabaseRef* self, DatabaseRef* cp)
    {
      DatabaseRef* assigned = abtp(self, *(nint*)cp);
      return assigned;
    }

    /// <summary>
    /// Unchecked read: may return null, unlike the checked Read* accessors.
    /// </summary>
    internal static unsafe _Database* ReadDatabasePointer(DatabaseHandle* self) => (_Database*) *(nint*)self;

    internal static unsafe FileGroupRef* ResetFileGroupRef(FileGroupRef* self, int @null)
    {
      *(nint*)self = 0;
      if (@null != 0)
        _com_issue_error(-2147467261);
      return self;
    }

    /// <summary>
    /// Hands cp's slot value to abtr, which assigns it to self.
    /// </summary>
    internal static unsafe FileGroupRef* AssignFileGroupRef(FileGroupRef* self, FileGroupRef* cp)
    {
      FileGroupRef* assigned = abtr(self, *(nint*)cp);
      return assigned;
    }

    internal static unsafe _FileGroup* ReadFileGroupPointer(FileGroupRef* self) => (_FileGroup*) *(nint*)self;

    internal static unsafe DatabaseFileRef* ResetDatabaseFileRef(DatabaseFileRef* self, int @null)
    {
      *(nint*)self = 0;
      if (@null != 0)
        _com_issue_error(-2147467261);
      return self;
    }

    /// <summary>
    /// Hands cp's slot value to abts, which assigns it to self.
    /// </summary>
    internal static unsafe DatabaseFileRef* AssignDatabaseFileRef(DatabaseFileRef* self, DatabaseFileRef* cp)
    {
      DatabaseFileRef* assigned = abts(self, *(nint*)cp);
      return assigned;
    }

    internal static unsafe DbFileRef* ResetDbFileRef(DbFileRef* self, int @null)
    {
      *(nint*)self = 0;
      if (@null != 0)
        _com_issue_error(-2147467261);
      return self;
    }

    /// <summary>
    /// Unchecked read; may return null.
    /// </summary>
    internal static unsafe _DBFile* ReadDbFilePointer(DbFileRef* self) => (_DBFile*) *(nint*)self;

    internal static unsafe LogFileRef* ResetLogFileRef(LogFileRef* self, int @null)
    {
      *(nint*)self = 0;
      if (@null != 0)
        _com_issue_error(-2147467261);
      return self;
    }

    /// <summary>
    /// Unchecked read; may return null.
    /// </summary>
    internal static unsafe _LogFile* ReadLogFilePointer(LogFileRef* self) => (_LogFile*) *(nint*)self;

    /// <summary>
    /// Stores pInterface, then calls abtw only when fAddRef is true. CloneDbOptionRef reuses abtw
    /// unconditionally.
    /// </summary>
    internal static unsafe DbOptionRef* AssignDbOptionRef(
      DbOptionRef* self,
      DBOption* pInterface,
      [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
      *(nint*)self = (nint) pInterface;
      if (fAddRef)
        abtw(self);
      return self;
    }

    /// <summary>
    /// Passes the handle to abtv; the slot is left as is.
    /// </summary>
    internal static unsafe void ReleaseDbOptionRef(DbOptionRef* self) => abtv(self);

    /// <summary>
    /// Checked read: a zero slot raises _com_issue_error.
    /// </summary>
    internal static unsafe DBOption* ReadDbOptionRef(DbOptionRef* self)
    {
      if (*(nint*)self == 0)
        _com_issue_error(-2147467261);
      return (DBOption*) *(nint*)self;
    }

    /// <summary>
    /// Three-way comparison of self's characters with psz: negative, zero or positive, as wcscmp
    /// returns.
    /// </summary>
    internal static unsafe int CompareWideStrings(WideString* self, ushort* psz)
    {
      // zjk is applied to psz with an int.MaxValue bound. A zero result makes vpw run with an
      // error code before any comparison.
      if (zjk(psz, (ulong) int.MaxValue) == 0)
        vpw(-2147467259);
      int num = CompareWideStringsRaw(wor((StringBuffer*) self), psz);
      return num;
    }

    internal static unsafe _GUID* GetDatabaseIid()
    {
      _GUID* guid = abtx();
      return guid;
    }

    internal static unsafe _GUID* GetDbOptionIid()
    {
      _GUID* guid = abty();
      return guid;
    }

    internal static unsafe _GUID* GetFileGroupIid()
    {
      _GUID* guid = abtz();
      return guid;
    }

    /// <summary>
    /// Direct wcscmp; both pointers must be zero-terminated.
    /// </summary>
    internal static unsafe int CompareWideStringsRaw(ushort* pszA, ushort* pszB)
    {
      int num = wcscmp(pszA, pszB);
      return num;
    }

    /// <summary>
    /// memmove_s tolerates overlapping ranges and rejects a copy larger than _S1max; its error code
    /// is passed to wsg.
    /// </summary>
    internal static unsafe void CopyMemorySafe(void* _S1, ulong _S1max, void* _S2, ulong _N)
    {
      wsg(memmove_s(_S1, _S1max, _S2, _N));
    }

    /// <summary>
    /// Returns iswspace's nonzero-for-whitespace result unchanged, which is why callers test
    /// against 0 rather than 1.
    /// </summary>
    internal static int IsWhitespaceChar(ushort ch)
    {
      int num = iswspace(ch);
      return num;
    }

    internal static unsafe ushort* FindWideSubstring(ushort* pszBlock, ushort* pszMatch)
    {
      ushort* ushortPtr = aeye(pszBlock, pszMatch);
      return ushortPtr;
    }

    /// <summary>
    /// Difference _Time1 minus _Time2 in seconds, as a double.
    /// </summary>
    internal static double SecondsBetween(long _Time1, long _Time2) => _difftime64(_Time1, _Time2);

    /// <summary>
    /// _mktime64 treats the tm as local time and may normalise its fields in place.
    /// </summary>
    internal static unsafe long ConvertTmToTime(tm* _Tm)
    {
      long num = _mktime64(_Tm);
      return num;
    }

    /// <summary>
    /// Ignores every argument and always reports 0, so progress events have no effect.
    /// </summary>
    internal static unsafe int OnSnapshotProgress(
      CSnapShotEvents* self,
      ushort* strSnapName,
      ushort* szMachineName,
      SnapshotProgress eProgress)
    {
      return 0;
    }

    /// <summary>
    /// Returns the IUnknown pointer that abvx yields for self.
    /// </summary>
    internal static unsafe IUnknown* GetBackupSinkUnknown(CDmoBackupSink* self)
    {
      IUnknown* unknownPtr = abvx(self);
      return unknownPtr;
    }

    /// <summary>
    /// Delegates to QueryComInterface with the interface table returned by abwa; the HRESULT-style
    /// result is passed through.
    /// </summary>
    internal static unsafe int QueryBackupSinkInterface(CDmoBackupSink* self, _GUID* iid, void** ppvObject)
    {
      int num = QueryComInterface((void*) self, abwa(), iid, ppvObject);
      return num;
    }

    /// <summary>
    /// Fills result by calling whc with vpc's allocator and self viewed as a container base.
    /// </summary>
    internal static unsafe WideStringBuffer* CopyContainerBase(StringContainer* self, WideStringBuffer* result)
    {
      whc(result, vpc((ContainerAllocator*) self), (_Container_base0*) self);
      return result;
    }

    internal static unsafe BackupRef* ResetBackupRef(BackupRef* self, int @null)
    {
      *(nint*)self = 0;
      if (@null != 0)
        _com_issue_error(-2147467261);
      return self;
    }

    internal static unsafe _Backup* ReadBackupPointer(BackupRef* self) => (_Backup*) *(nint*)self;

    internal static unsafe DatabaseRef* ResetDatabaseRef(DatabaseRef* self, int @null)
    {
      if (@null != 0)
        _com_issue_error(-2147467261);
      DatabaseRef* assigned = abtp(self, 0L);
      return assigned;
    }

    /// <summary>
    /// Store-then-optional-abxz, like the other Assign* methods that take fAddRef.
    /// </summary>
    internal static unsafe StoredProceduresRef* AssignStoredProcsRef(
      StoredProceduresRef* self,
      StoredProcedures* pInterface,
      [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
      *(nint*)self = (nint) pInterface;
      if (fAddRef)
        abxz(self);
      return self;
    }

    internal static unsafe void ReleaseStoredProcsRef(StoredProceduresRef* self) => abxy(self);

    internal static unsafe StoredProcedures* ReadStoredProcsRef(StoredProceduresRef* self)
    {
      if (*(nint*)self == 0)
        _com_issue_error(-2147467261);
      return (StoredProcedures*) *(nint*)self;
    }

    internal static unsafe StoredProcRef* ResetStoredProcRef(StoredProcRef* self, int @null)
    {
      *(nint*)self = 0;
      if (@null != 0)
        _com_issue_error(-2147467261);
      return self;
    }

    /// <summary>
    /// Stores pInterface, then calls abyc only when fAddRef is true.
    /// </summary>
    internal static unsafe StoredProcRef* AssignStoredProcRef(StoredProcRef* self, _StoredProcedure* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
      *(nint*)self = (nint) pInterface;
      if (fAddRef)
        abyc(self);
      return self;
    }

    internal static unsafe void ReleaseStoredProcRef(StoredProcRef* self) => abyb(self);

    /// <summary>
    /// Unchecked read; ReadStoredProcRef below is the checked form.
    /// </summary>
    internal static unsafe _StoredProcedure* ReadStoredProcRefRaw(StoredProcRef* self) => (_StoredProcedure*) *(nint*)self;

    internal static unsafe _StoredProcedure* ReadStoredProcRef(StoredProcRef* self)
    {
      if (*(nint*)self == 0)
        _com_issue_error(-2147467261);
      return (_StoredProcedure*) *(nint*)self;
    }

    /// <summary>
    /// Reinterprets the adapter as a CDmoBackupSink at the same address and forwards the query.
    /// </summary>
    internal static unsafe int QueryBackupSinkAdapter(BackupSinkAdapter* self, _GUID* iid, void** ppvObject)
    {
      int num = QueryBackupSinkInterface((CDmoBackupSink*) self, iid, ppvObject);
      return num;
    }

    /// <summary>
    /// Same call as the first step of AssignDbOption2Ref.
    /// </summary>
    internal static unsafe void ReleaseDbOption2Ref(DbOption2Ref* self) => abyd(self);

    /// <summary>
    /// Checked read: a zero slot raises _com_issue_error.
    /// </summary>
    internal static unsafe DBOption2* ReadDbOption2Ref(DbOption2Ref* self)
    {
      if (*(nint*)self == 0)
        _com_issue_error(-2147467261);
      return (DBOption2*) *(nint*)self;
    }

    /// <summary>
    /// Both counters pass self as an int pointer to different helpers, aapb and aapc, and return
    /// their result.
    /// </summary>
    internal static unsafe uint GetRefCountA(RefCounter* self)
    {
      uint num = aapb((int*) self);
      return num;
    }

    internal static unsafe uint GetRefCountB(RefCounter* self)
    {
      uint num = aapc((int*) self);
      return num;
    }

    internal static unsafe _GUID* GetStoredProcIid()
    {
      _GUID* guid = abye();
      return guid;
    }

    internal static unsafe _GUID* GetRegistryIid()
    {
      _GUID* guid = abyf();
      return guid;
    }

    /// <summary>
    /// Both iterators are unwrapped with abym before abyn performs the replacement over that range.
    /// </summary>
    internal static unsafe void ReplaceWideValue(WideIterator _First, WideIterator _Last, ushort* _Oldval, ushort* _Newval)
    {
      abyn(abym(_First), abym(_Last), _Oldval, _Newval);
    }

    /// <summary>
    /// Copies cp's pointer and always calls abtw, the same call AssignDbOptionRef makes when
    /// fAddRef is true.
    /// </summary>
    [SpecialName]
    internal static unsafe DbOptionRef* CloneDbOptionRef(DbOptionRef* self, DbOptionRef* cp)
    {
      *(nint*)self = *(nint*)cp;
      abtw(self);
      return self;
    }

    /// <summary>
    /// The tag from SelectIteratorTag is a default value that only selects the abyp overload.
    /// Returns whatever abyp yields.
    /// </summary>
    internal static unsafe sbyte* CopyWideToNarrow(ushort* _First, ushort* _Last, sbyte* _Dest)
    {
      _Nonscalar_ptr_iterator_tag _Tag = SelectIteratorTag(_First, _Dest);
      sbyte* sbytePtr = abyp(_First, _Last, _Dest, _Tag);
      return sbytePtr;
    }

    internal static unsafe ushort* ReadStringPointer(WideStringBuffer* self)
    {
      ushort* ushortPtr = (ushort*) *(nint*)self;
      return ushortPtr;
    }

    /// <summary>
    /// Stores the raw pointer only; no container link is recorded, unlike AssignStringPointer.
    /// </summary>
    internal static unsafe NarrowStringRef* AssignNarrowPointer(NarrowStringRef* self, sbyte* _Right)
    {
      *(nint*)self = (nint) _Right;
      return self;
    }

    internal static unsafe sbyte* ReadNarrowPointer(NarrowStringRef* self) => (sbyte*) *(nint*)self;

    internal static unsafe ushort* ReadWidePointer(WideIterator* self) => (ushort*) *(nint*)self;

    internal static unsafe _GUID* GetStringIid()
    {
      _GUID* guid = abzb();
      return guid;
    }

    /// <summary>
    /// abyd runs on the old pointer before the new one is stored, so the previous value is handed
    /// off first. pInterface is taken as is, with no extra call on it.
    /// </summary>
    internal static unsafe void AssignDbOption2Ref(DbOption2Ref* self, DBOption2* pInterface)
    {
      abyd(self);
      *(nint*)self = (nint) pInterface;
    }

    /// <summary>
    /// Returns the inverse of CheckDbOptionNull, so the result is true when the slot is nonzero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDbOptionRefNull(DbOptionRef* self, int @null)
    {
      int num = CheckDbOptionNull(self, @null) ? 0 : 1;
      return num != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CheckDbOptionNull(DbOptionRef* self, int @null)
    {
      if (@null != 0)
        _com_issue_error(-2147467261);
      int num = *(nint*)self == 0 ? 1 : 0;
      return num != 0;
    }

    /// <summary>
    /// Neither argument is read; only the default tag value matters.
    /// </summary>
    internal static unsafe _Nonscalar_ptr_iterator_tag SelectIteratorTag(ushort* first, sbyte* dest)
    {
      _Nonscalar_ptr_iterator_tag nonscalarPtrIteratorTag = default(_Nonscalar_ptr_iterator_tag);
      return nonscalarPtrIteratorTag;
    }

    /// <summary>
    /// Both root hooks are empty, so construction and final release of the base do nothing here.
    /// </summary>
    internal static unsafe void InitObjectRoot(CComObjectRootBase* self)
    {
    }

    internal static unsafe void FinalizeObjectRoot(CComObjectRootBase* self)
    {
    }

    internal static unsafe sbyte* ReadStringData(NarrowString* self)
    {
      sbyte* sbytePtr = xul((NarrowStringData*) self);
      return sbytePtr;
    }

    /// <summary>
    /// Links the iterator to its container with vns before storing the character position.
    /// </summary>
    internal static unsafe NarrowIterator* AssignStringIterator(NarrowIterator* self, sbyte* _Parg, _Container_base0* _Pstring)
    {
      vns((_Iterator_base0*) self, (void*) _Pstring);
      *(nint*)self = (nint) _Parg;
      return self;
    }

    /// <summary>
    /// Treats the string reference as an iterator at the same address.
    /// </summary>
    internal static unsafe NarrowStringRef* AssignStringPointer(NarrowStringRef* self, sbyte* _Parg, _Container_base0* _Pstring)
    {
      AssignStringIterator((NarrowIterator*) self, _Parg, _Pstring);
      return self;
    }

    /// <summary>
    /// Builds an iterator on aeyd's data pointer, tied to self as its container.
    /// </summary>
    internal static unsafe NarrowStringRef* CopyStringPointer(NarrowString* self, NarrowStringRef* result)
    {
      AssignStringPointer(result, aeyd((NarrowStringData*) self), (_Container_base0*) self);
      return result;
    }

    /// <summary>
    /// Fills self with _Count copies of _Ch.
    /// </summary>
    internal static unsafe NarrowString* AssignRepeatedChars(NarrowString* self, ulong _Count, sbyte _Ch)
    {
      // A count equal to fal sends self to xtq before the fill is attempted.
      if (_Count == fal)
        xtq(self);
      // Writing happens only when xud succeeds for _Count. xuf fills positions 0 to _Count, then
      // xuw sets the length to _Count.
      if (xud(self, _Count, false))
      {
        xuf(self, 0UL, _Count, _Ch);
        xuw(self, _Count);
      }
      return self;
    }

    /// <summary>
    /// _localtime64 returns a pointer to storage managed by the CRT, so the result should be copied
    /// before another call.
    /// </summary>
    internal static unsafe tm* ConvertToLocalTime3(long* _Time)
    {
      tm* tmPtr = _localtime64(_Time);
      return tmPtr;
    }

    /// <summary>
    /// _time64 also stores the current time through _Time when it is non-null.
    /// </summary>
    internal static unsafe long GetCurrentTime64(long* _Time)
    {
      long num = _time64(_Time);
      return num;
    }

    /// <summary>
    /// Entry point for a thread; the parameter block's first pointer-sized field and the block
    /// itself go to abzu, and the exit code is always 0.
    /// </summary>
    internal static unsafe uint CopyBackupToShareThreadProc(void* lpvThreadParm)
    {
      _THREAD_PARAM_COPYBACKUP_TOSHARE* threadParam = (_THREAD_PARAM_COPYBACKUP_TOSHARE*) lpvThreadParm;
      abzu(*(nint*)threadParam, threadParam);
      return 0;
    }

    internal static unsafe void ClearContainerHead(MapHandle* self) => acca((MapRef*) self);

    /// <summary>
    /// Store-then-optional-accf pattern.
    /// </summary>
    internal static unsafe RegistryRef* AssignRegistryRef(
      RegistryRef* self,
      Registry* pInterface,
      [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
      *(nint*)self = (nint) pInterface;
      if (fAddRef)
        accf(self);
      return self;
    }

    internal static unsafe void ReleaseRegistryRef(RegistryRef* self) => acce(self);

    internal static unsafe Registry* ReadRegistryRef(RegistryRef* self)
    {
      if (*(nint*)self == 0)
        _com_issue_error(-2147467261);
      return (Registry*) *(nint*)self;
    }

    /// <summary>
    /// Zeroes the slot with no release call.
    /// </summary>
    internal static unsafe UaHandle* ResetUaPointer(UaHandle* self)
    {
      *(nint*)self = 0;
      return self;
    }

    /// <summary>
    /// The pair is destroyed through vua as if it were a WideString at the same address.
    /// </summary>
    internal static unsafe void ClearStringBuffer(TreePair* self) => vua((WideString*) self);

    internal static unsafe void ClearNodeList(TreeComparer* self) => ClearNodeAllocator((TreeNodeAllocator*) self);

    internal static unsafe void ClearNodeAllocator(TreeNodeAllocator* self) => ClearTreeHead((TreeHead2*) self);

    /// <summary>
    /// Comparer and allocator arguments are forwarded, but only the allocator path does work (see
    /// InitComparerAllocator).
    /// </summary>
    internal static unsafe MapRef* InitMapRange(MapRef* self, TreeKeyCompare* _Parg, TreeAllocator2* _Al)
    {
      InitComparerAllocator((TreeComparer*) self, _Parg, _Al);
      return self;
    }

    /// <summary>
    /// Starts at the node the map's first field points to, which is the head node.
    /// </summary>
    internal static unsafe MapIterator* MakeMapIterator(MapRef* self, MapIterator* result)
    {
      MakeTreeIterator(result, *(TreeNode2**)self, (TreeListRef*) self);
      return result;
    }

    /// <summary>
    /// accv locates the node for _Keyval, and an iterator is built on whatever node it returns.
    /// </summary>
    internal static unsafe MapIterator* FindMapIterator(MapRef* self, MapIterator* result, WideString* _Keyval)
    {
      MakeTreeIterator(result, accv(self, _Keyval), (TreeListRef*) self);
      return result;
    }

    internal static unsafe WideString* GetMapKey(MapRef* self, TreeNode2* _Pnode)
    {
      WideString* key = GetValueKey(self, accz(_Pnode));
      return key;
    }

    /// <summary>
    /// Ordering used for keys: strictly less under CompareWideStrings.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LessStringKeys(TreeKeyCompare* self, WideString* _Left, WideString* _Right)
    {
      int num = StringLessThan(_Left, _Right) ? 1 : 0;
      return num != 0;
    }

    /// <summary>
    /// Returns result untouched; self is not read.
    /// </summary>
    internal static unsafe TreeKeyCompare* PassThroughComparer(TreeComparer* self, TreeKeyCompare* result) => result;

    internal static unsafe TreeAllocator2* IdentityAllocator(TreeAllocator2* self) => self;

    /// <summary>
    /// Passes the head node pointer to accy so the nodes hanging from it are cleared.
    /// </summary>
    internal static unsafe void ClearTreeHead(TreeHead2* self) => accy(self, *(nint*)self);

    /// <summary>
    /// Chain of pass-throughs: the value pointer is the one accz returns for the iterator's current
    /// node.
    /// </summary>
    internal static unsafe TreeValue2* GetMapValueRef(MapIterator* self)
    {
      TreeValue2* value = CopyValuePointer(GetIteratorValue(self));
      return value;
    }

    /// <summary>
    /// Equality compares node pointers only; the container links are not compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSameTreeIterator(TreeIterator2* self, TreeIterator2* _Right)
    {
      int num = *(nint*)self == *(nint*)_Right ? 1 : 0;
      return num != 0;
    }

    internal static unsafe TreeNode2* ReadTreeNodePointer(TreeNodeIterator* self) => (TreeNode2*) *(nint*)self;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringLessThan(WideString* str1, WideString* str2) => CompareWideStrings(str1, vub((StringBuffer*) str2)) < 0;

    /// <summary>
    /// Builds on the node stored in the head's first field, unlike MakeMapIterator, which uses the
    /// head itself.
    /// </summary>
    internal static unsafe MapIterator* MakeEndIterator(MapRef* self, MapIterator* result)
    {
      MakeTreeIterator(result, *GetRootPointerRef(self), (TreeListRef*) self);
      return result;
    }

    internal static unsafe WideString* GetValueKey(MapRef* self, TreeValue2* _Val) => CastToStringPointer(_Val);

    /// <summary>
    /// The comparer argument is ignored.
    /// </summary>
    internal static unsafe TreeComparer* InitComparerAllocator(TreeComparer* self, TreeKeyCompare* comparer, TreeAllocator2* _Al)
    {
      InitNodeAllocator((TreeNodeAllocator*) self, _Al);
      return self;
    }

    internal static unsafe MapIterator* MakeTreeIterator(MapIterator* self, TreeNode2* _Pnode, TreeListRef* _Plist)
    {
      InitTreeIterator((TreeIterator2*) self, _Pnode, _Plist);
      return self;
    }

    internal static unsafe TreeValue2* GetIteratorValue(MapIterator* self)
    {
      TreeValue2* value = GetTreeValue((TreeIterator2*) self);
      return value;
    }

    internal static unsafe TreeValue2* CopyValuePointer(TreeValue2* _Val)
    {
      TreeValue2* value = PassThroughValuePointer(_Val);
      return value;
    }

    /// <summary>
    /// Views the head node as a pointer to its own first field, so dereferencing reads that field.
    /// </summary>
    internal static unsafe TreeNode2** GetRootPointerRef(MapRef* self)
    {
      TreeNode2** pPnode = NodeToPointerRef(*(TreeNode2**)self);
      return pPnode;
    }

    /// <summary>
    /// Link reached through acdl from the head.
    /// </summary>
    internal static unsafe TreeNode2** GetHeadPointerRef(MapRef* self)
    {
      TreeNode2** pPnode = acdl(*(TreeNode2**)self);
      return pPnode;
    }

    internal static unsafe TreeNodeAllocator* InitNodeAllocator(TreeNodeAllocator* self, TreeAllocator2* _Al)
    {
      InitTreeHead((TreeHead2*) self, _Al);
      return self;
    }

    internal static unsafe TreeAllocatorRef2* InitTreeAllocatorCopy(TreeHead2* self, TreeAllocatorRef2* result)
    {
      InitAllocatorHead(result);
      return result;
    }

    internal static unsafe void DestroyNodes(TreeAllocatorRef2* self, TreeNode2* _Ptr, ulong _Count) => FreeNodeArray((TreeAllocatorImpl*) self, _Ptr, _Count);

    internal static unsafe TreeNode2** NodeToPointerRef(TreeNode2* _Pnode) => (TreeNode2**) _Pnode;

    internal static unsafe TreeIterator2* InitTreeIterator(TreeIterator2* self, TreeNode2* _Pnode, TreeListRef* _Plist)
    {
      SetTreeIterator((TreeNodeIterator*) self, _Pnode, _Plist);
      return self;
    }

    internal static unsafe TreeValue2* GetTreeValue(TreeIterator2* self)
    {
      TreeValue2* value = accz(*(TreeNode2**)self);
      return value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDifferentTreeIterator(TreeIterator2* self, TreeIterator2* _Right)
    {
      int num = !IsSameTreeIterator(self, _Right) ? 1 : 0;
      return num != 0;
    }

    /// <summary>
    /// Link reached through acdm from the head.
    /// </summary>
    internal static unsafe TreeNode2** GetMapRootRef(MapRef* self)
    {
      TreeNode2** pPnode = acdm(*(TreeNode2**)self);
      return pPnode;
    }

    /// <summary>
    /// The allocator argument is unused. acee prepares the list base first, then acec(self)
    /// supplies the head node stored in the slot.
    /// </summary>
    internal static unsafe TreeHead2* InitTreeHead(TreeHead2* self, TreeAllocator2* allocator)
    {
      acee((TreeListRef*) self);
      *(nint*)self = (nint) acec(self);
      return self;
    }

    internal static unsafe TreeAllocatorRef2* InitAllocatorHead(TreeAllocatorRef2* self)
    {
      ReturnAllocatorRef((TreeAllocatorImpl*) self);
      return self;
    }

    /// <summary>
    /// Frees with delete; count is ignored.
    /// </summary>
    internal static unsafe void FreeNodeArray(TreeAllocatorImpl* self, TreeNode2* _Ptr, ulong count) => delete((void*) _Ptr);

    /// <summary>
    /// Follows acdm links until the node reached next has a nonzero acdj flag; that flag marks the
    /// end of the walk.
    /// </summary>
    internal static unsafe TreeNode2* FindMinNode(TreeNode2* _Pnode)
    {
      for (; *acdj(*acdm(_Pnode)) == 0; _Pnode = *acdm(_Pnode))
      {
      }
      return _Pnode;
    }

    /// <summary>
    /// Same walk as FindMinNode but along each node's first field instead of the acdm link.
    /// </summary>
    internal static unsafe TreeNode2* FindMaxNode(TreeNode2* _Pnode)
    {
      for (; *acdj(*NodeToPointerRef(_Pnode)) == 0; _Pnode = *NodeToPointerRef(_Pnode))
      {
      }
      return _Pnode;
    }

    /// <summary>
    /// Steps forward through IncrementTreeIterator.
    /// </summary>
    internal static unsafe TreeIterator2* ResetTreeIterator(TreeIterator2* self)
    {
      IncrementTreeIterator((TreeNodeIterator*) self);
      return self;
    }

    /// <summary>
    /// Stores the node before linking the iterator to its list with vns.
    /// </summary>
    internal static unsafe TreeNodeIterator* SetTreeIterator(TreeNodeIterator* self, TreeNode2* _Pnode, TreeListRef* _Plist)
    {
      *(nint*)self = (nint) _Pnode;
      vns((_Iterator_base0*) self, (void*) _Plist);
      return self;
    }

    internal static unsafe TreeAllocatorImpl* ReturnAllocatorRef(TreeAllocatorImpl* self) => self;

    /// <summary>
    /// Moves the iterator one step. A node whose acdj flag is nonzero is left in place.
    /// </summary>
    internal static unsafe TreeNodeIterator* IncrementTreeIterator(TreeNodeIterator* self)
    {
      if (*acdj(*(TreeNode2**)self) == 0)
      {
        // If the acdm child is a real node, the next position is the end of the first-field chain
        // within that child's subtree, found by FindMaxNode.
        if (*acdj(*acdm(*(TreeNode2**)self)) == 0)
        {
          *(TreeNode2**)self = FindMaxNode(*acdm(*(TreeNode2**)self));
        }
        else
        {
          TreeNode2* parent;
          // Otherwise climbs while the parent is real and the current node is the parent's acdm
          // child, then stops at that parent. This can reach a flagged head node.
          while (true)
          {
            parent = *acdl(*(TreeNode2**)self);
            if (*acdj(parent) != 0 || *(TreeNode2**)self != *acdm(parent))
              break;
            *(TreeNode2**)self = parent;
          }
          *(TreeNode2**)self = parent;
        }
      }
      return self;
    }

    internal static unsafe TreeNode2* AllocateNodes(TreeAllocatorRef2* self, ulong _Count)
    {
      TreeNode2* node = AllocateNodeBlock((TreeAllocatorImpl*) self, _Count);
      return node;
    }

    /// <summary>
    /// The hint is always null and is unused by AllocateTreeNodes.
    /// </summary>
    internal static unsafe TreeNode2* AllocateNodeBlock(TreeAllocatorImpl* self, ulong _Count)
    {
      TreeNode2* node = AllocateTreeNodes(_Count, (TreeNode2*) null);
      return node;
    }

    internal static unsafe WideString* PassThroughString(WideString* _Arg) => _Arg;

    /// <summary>
    /// acew constructs a node from the pair, then acex links it in relative to _Where and writes
    /// the resulting iterator into result.
    /// </summary>
    internal static unsafe MapIterator* InsertMapValue(
      MapRef* self,
      MapIterator* result,
      TreeIterator2 _Where,
      TreePair* _Val)
    {
      TreeNode2* pnode = acew((TreeNodeAllocator*) self, PassThroughPairArg(_Val));
      acex(self, result, _Where, accz(pnode), pnode);
      return result;
    }

    internal static unsafe WideString* CastToStringPointer(TreeValue2* _Val) => (WideString*) _Val;

    internal static unsafe TreeNode2** PassThroughNodeRef(TreeNode2** _Val)
    {
      TreeNode2** pPnode = _Val;
      return pPnode;
    }

    internal static unsafe void DeallocateNodeRef(TreeAllocatorRef2* self, TreeNode2** _Ptr) => DestroyNodeRef((TreeAllocatorImpl*) self, _Ptr);

    internal static unsafe TreeValue2* PassThroughValuePointer(TreeValue2* _Val) => _Val;

    internal static unsafe void DeallocateValue(TreeAllocatorRef2* self, TreeValue2* _Ptr) => DestroyValueRef((TreeAllocatorImpl*) self, _Ptr);

    internal static unsafe void ConstructNodeRef(TreeAllocatorRef2* self, TreeNode2** _Ptr, TreeNode2** _V0) => ConstructNodeRefArgs((TreeAllocatorImpl*) self, _Ptr, PassThroughNodeRefArg(_V0));

    /// <summary>
    /// A count of 0 returns null without allocating or reporting an error.
    /// </summary>
    internal static unsafe TreeNode2* AllocateTreeNodes(ulong _Count, TreeNode2* hint)
    {
      void* pv = null;
      if (_Count != 0UL)
      {
        // 384307168202282325 × 48 = 18446744073709551600, the largest multiple of 48 within ulong,
        // so the multiplication cannot wrap. Example: count 2 requests 96 bytes.
        if (_Count <= 384307168202282325UL)
          pv = @new(_Count * 48UL);
        // Reached with null both when the count exceeds the cap and when @new fails; ador handles
        // both cases.
        if (pv == null)
          ador();
      }
      return (TreeNode2*) pv;
    }

    internal static unsafe WideString* PassThroughStringArg(WideString* _Arg) => _Arg;

    internal static unsafe int* PassThroughIntPointer(int* _Arg)
    {
      int* numPtr = _Arg;
      return numPtr;
    }

    internal static unsafe TreePair* PassThroughPairArg(TreePair* _Arg)
    {
      TreePair* pair = _Arg;
      return pair;
    }

    internal static unsafe WideString* PassThroughStringCopy(WideString* _Arg) => _Arg;

    internal static unsafe void DestroyNodeRef(TreeAllocatorImpl* _Al, TreeNode2** _Ptr)
    {
      NoOpDeallocNodeRef(_Al, _Ptr);
    }

    internal static unsafe void DestroyValueRef(TreeAllocatorImpl* _Al, TreeValue2* _Ptr)
    {
      DeallocateValueRef(_Al, _Ptr);
    }

    internal static unsafe TreeNode2** PassThroughNodeRefArg(TreeNode2** _Arg)
    {
      TreeNode2** pPnode = _Arg;
      return pPnode;
    }

    internal static unsafe void ConstructNodeRefArgs(TreeAllocatorImpl* _Al, TreeNode2** _Ptr, TreeNode2** _V0) => acfp(_Al, _Ptr, PassThroughNodeRefArg(_V0));

    internal static unsafe TreeIterator2* ResetTreeIteratorPair(TreeIterator2* self)
    {
      ClearTreeIterator((TreeNodeIterator*) self);
      return self;
    }

    internal static unsafe TreeIterator2* ResetTreeIteratorPair2(TreeIterator2* self)
    {
      DecrementTreeIterator((TreeNodeIterator*) self);
      return self;
    }

    /// <summary>
    /// Zeroes the node pointer only; the list link is kept.
    /// </summary>
    internal static unsafe TreeNodeIterator* ClearTreeIterator(TreeNodeIterator* self)
    {
      *(nint*)self = 0;
      return self;
    }

    /// <summary>
    /// Mirror of IncrementTreeIterator with the two child links swapped, except that a flagged node
    /// moves to its acdm link.
    /// </summary>
    internal static unsafe TreeNodeIterator* DecrementTreeIterator(TreeNodeIterator* self)
    {
      if (*acdj(*(TreeNode2**)self) != 0)
      {
        *(TreeNode2**)self = *acdm(*(TreeNode2**)self);
      }
      else if (*acdj(*NodeToPointerRef(*(TreeNode2**)self)) == 0)
      {
        *(TreeNode2**)self = FindMinNode(*NodeToPointerRef(*(TreeNode2**)self));
      }
      else
      {
        // Climbs while the parent is real and the current node is the parent's first-field child.
        TreeNode2* parent;
        while (true)
        {
          parent = *acdl(*(TreeNode2**)self);
          if (*acdj(parent) != 0 || *(TreeNode2**)self != *NodeToPointerRef(parent))
            break;
          *(TreeNode2**)self = parent;
        }
        // The final move to parent happens only when the node reached is not flagged, so a walk
        // that ends on a flagged node stays there.
        if (*acdj(*(TreeNode2**)self) == 0)
          *(TreeNode2**)self = parent;
      }
      return self;
    }

    internal static unsafe void ConstructValueFromPair(TreeAllocatorRef2* self, TreeValue2* _Ptr, TreePair* _V0) => ConstructValueInPlace((TreeAllocatorImpl*) self, _Ptr, PassThroughPairArg(_V0));

    internal static unsafe TreeValue2* PassThroughValuePtr(TreeValue2* _Arg) => _Arg;

    /// <summary>
    /// Intentionally does nothing, so destroying a node reference has no effect.
    /// </summary>
    internal static unsafe void NoOpDeallocNodeRef(TreeAllocatorImpl* self, TreeNode2** _Ptr)
    {
    }

    /// <summary>
    /// Passes flags 0, so the string is destroyed but the memory is not freed.
    /// </summary>
    internal static unsafe void DeallocateValueRef(TreeAllocatorImpl* self, TreeValue2* _Ptr)
    {
      FreeValueMemory(_Ptr, 0U);
    }

    /// <summary>
    /// Always destroys the string; delete runs only when bit 0 of flags is set. Returns self either
    /// way, which is dangling if it was freed.
    /// </summary>
    internal static unsafe void* FreeValueMemory(TreeValue2* self, uint flags)
    {
      DestroyValueString(self);
      if (((int) flags & 1) != 0)
        delete((void*) self);
      return (void*) self;
    }

    internal static unsafe void DestroyValueString(TreeValue2* self) => vua((WideString*) self);

    internal static unsafe MapIterator* ResetMapIterator(MapIterator* self)
    {
      ResetTreeIteratorPair2((TreeIterator2*) self);
      return self;
    }

    internal static unsafe ulong GetMaxNodeCount(TreeAllocatorRef2* self)
    {
      ulong num = GetMaxAllocCount((TreeAllocatorImpl*) self);
      return num;
    }

    internal static unsafe ulong GetMaxAllocCount(TreeAllocatorImpl* _Al)
    {
      ulong num = GetMaxAllocSize(_Al);
      return num;
    }

    /// <summary>
    /// Same cap as AllocateTreeNodes: the largest node count whose 48-byte total fits in a ulong.
    /// </summary>
    internal static unsafe ulong GetMaxAllocSize(TreeAllocatorImpl* self)
    {
      ulong num = 384307168202282325;
      return num;
    }

    internal static unsafe void ConstructValueInPlace(TreeAllocatorImpl* _Al, TreeValue2* _Ptr, TreePair* _V0) => acgb(_Al, _Ptr, PassThroughPairArg(_V0));

    /// <summary>
    /// Returns the node unchanged; value and self are ignored.
    /// </summary>
    internal static unsafe TreeNode2* PassThroughNodeWithHint(MapRef* self, TreeNode2* _Node, TreeValue2* value) => _Node;

    internal static unsafe MapIterator* PassThroughIterator(MapIterator* _Arg) => _Arg;

    internal static unsafe MapIterator* PassThroughIteratorCopy(MapIterator* _Arg) => _Arg;

    /// <summary>
    /// Replaces the string at *wszBadDbReason with a fresh CoTaskMemAlloc copy of wszReason; the
    /// caller later frees it with CoTaskMemFree.
    /// </summary>
    internal static unsafe void SetBadDbReason(CSqlConfigDmo* self, ushort** wszBadDbReason, ushort* wszReason)
    {
      // The previous string is freed and the slot is cleared before allocating, so the old buffer
      // is never leaked or reused.
      if (*(nint*)wszBadDbReason != 0)
      {
        CoTaskMemFree(*wszBadDbReason);
        *(nint*)wszBadDbReason = 0;
      }
      *(nint*)wszBadDbReason = (nint) CoTaskMemAlloc((ulong) (lstrlenW(wszReason) + 1) * 2UL);
      // Size counts two bytes per UTF-16 unit plus the terminator: "abc" needs (3 + 1) × 2 = 8
      // bytes. A null result throws through ThrowExceptionForHR.
      if (*(nint*)wszBadDbReason == 0)
        Marshal.ThrowExceptionForHR(-2147024882);
      // The buffer is exactly the length of wszReason plus its terminator, so wcscpy fills it
      // without writing past the end.
      wcscpy(*wszBadDbReason, wszReason);
    }
}
