/*
 * Stand-in for kernel32.dll: the Windows declarations of the functions libkernel32.so provides
 * (for the native stand-ins that call them, e.g. eapreq). Undecorated names take UTF-8 strings,
 * as Mono passes ANSI strings.
 */
#ifndef WINSTUB_KERNEL32_H
#define WINSTUB_KERNEL32_H
#include <stdint.h>

typedef int BOOL;
typedef uint32_t DWORD;
typedef void *HANDLE;
typedef uint16_t WCHAR;

#define INVALID_HANDLE_VALUE ((HANDLE)(intptr_t)-1)
#define INFINITE 0xFFFFFFFFu
#define WAIT_OBJECT_0 0u
#define WAIT_TIMEOUT 0x102u
#define WAIT_FAILED 0xFFFFFFFFu
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_ALREADY_EXISTS 183
#define PAGE_READWRITE 0x04
#define FILE_MAP_WRITE 0x0002
#define FILE_MAP_READ 0x0004
#define FILE_MAP_ALL_ACCESS 0xF001F
#define EVENT_ALL_ACCESS 0x1F0003
#define EVENT_MODIFY_STATE 0x0002
#define SYNCHRONIZE 0x00100000

HANDLE CreateEventA(void *sa, BOOL manualReset, BOOL initialState, const char *name);
HANDLE OpenEventA(DWORD access, BOOL inherit, const char *name);
BOOL SetEvent(HANDLE h);
BOOL ResetEvent(HANDLE h);
DWORD WaitForSingleObject(HANDLE h, DWORD ms);
BOOL CloseHandle(HANDLE h);
HANDLE CreateFileMappingA(HANDLE file, void *sa, DWORD protect, DWORD sizeHigh, DWORD sizeLow, const char *name);
HANDLE OpenFileMappingA(DWORD access, BOOL inherit, const char *name);
void *MapViewOfFile(HANDLE mapping, DWORD access, DWORD offHigh, DWORD offLow, uintptr_t bytes);
BOOL UnmapViewOfFile(const void *view);
void OutputDebugStringA(const char *s);
BOOL GetComputerNameA(char *buf, DWORD *size);
DWORD GetTickCount(void);
DWORD GetCurrentThreadId(void);
DWORD GetLastError(void);

#endif
