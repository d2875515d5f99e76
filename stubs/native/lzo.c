/*
 * Stand-in for lzo.dll, the Windows build of the LZO compressor that 042 Whiteboard calls (LZO.cs):
 * only the functions the whiteboard calls, with that DLL's signatures, each handing the work on to
 * Debian's liblzo2 (package liblzo2-2), loaded on the first call. The DLL name cannot be mapped onto
 * liblzo2 itself: liblzo2 has no __lzo_init3 (its init is __lzo_init_v2, which the lzo_init() macro
 * calls with the caller's type sizes), and its lzo_uint lengths are as wide as a pointer, where
 * lzo.dll's callers pass 32-bit ints.
 */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>

#define LZO_E_ERROR (-1)

typedef int (*lzo_codec)(const unsigned char *src, unsigned long src_len, unsigned char *dst,
	unsigned long *dst_len, void *wrkmem);

static void *lzo2;
static pthread_once_t lzo2_once = PTHREAD_ONCE_INIT;

static void lzo2_open(void)
{
	lzo2 = dlopen("liblzo2.so.2", RTLD_NOW | RTLD_LOCAL);
}

/* The function of liblzo2 (not this library's one of the same name), or NULL without liblzo2. */
static void *lzo2_symbol(const char *name)
{
	pthread_once(&lzo2_once, lzo2_open);
	return lzo2 ? dlsym(lzo2, name) : NULL;
}

int __lzo_init3(void)
{
	unsigned (*version)(void) = (unsigned (*)(void))lzo2_symbol("lzo_version");
	int (*init)(unsigned, int, int, int, int, int, int, int, int, int) =
		(int (*)(unsigned, int, int, int, int, int, int, int, int, int))lzo2_symbol("__lzo_init_v2");
	if (!version || !init)
		return LZO_E_ERROR;
	/* The sizes lzo_init() passes; -1 leaves the dictionary and callback sizes unchecked. */
	return init(version(), (int)sizeof(short), (int)sizeof(int), (int)sizeof(long), (int)sizeof(uint32_t),
		(int)sizeof(unsigned long), -1, (int)sizeof(char *), (int)sizeof(void *), -1);
}

static int lzo2_codec(const char *name, const unsigned char *src, int src_len, unsigned char *dst,
	int *dst_len, void *wrkmem)
{
	lzo_codec codec = (lzo_codec)lzo2_symbol(name);
	unsigned long len = (unsigned long)*dst_len;
	int result;
	if (!codec)
		return LZO_E_ERROR;
	result = codec(src, (unsigned long)src_len, dst, &len, wrkmem);
	*dst_len = (int)len;
	return result;
}

int lzo1x_1_compress(const unsigned char *src, int src_len, unsigned char *dst, int *dst_len, void *wrkmem)
{
	/* The caller's work memory is sized for 32-bit Windows (16384 dictionary entries of 4 bytes);
	   liblzo2 asks for 16384 pointers (LZO1X_1_MEM_COMPRESS), so it gets a buffer of that size. */
	void *work = malloc(16384 * sizeof(void *));
	int result;
	(void)wrkmem;
	if (!work)
		return LZO_E_ERROR;
	result = lzo2_codec("lzo1x_1_compress", src, src_len, dst, dst_len, work);
	free(work);
	return result;
}

int lzo1x_decompress_safe(const unsigned char *src, int src_len, unsigned char *dst, int *dst_len, void *wrkmem)
{
	return lzo2_codec("lzo1x_decompress_safe", src, src_len, dst, dst_len, wrkmem);
}
