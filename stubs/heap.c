/*
 * Heap stand-in (libheap.so): the programs that ijp.c builds are linked with -Wl,--wrap for
 * malloc, calloc, realloc and free, so the calls in the user's own code come here. ijp_heap holds
 * the live blocks the way the engine's dynamic-memory record sends them: a count, then per block
 * the address (low 32 bits: the programs are built without PIE, the brk heap lies below 4 GB),
 * the size and 0. ijp.c reads it at each stop.
 */
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#define MAXBLOCKS 65536
unsigned int ijp_heap[1 + 3 * MAXBLOCKS];

static void add(void *p, size_t n)
{
	unsigned int *b = ijp_heap + 1 + 3 * ijp_heap[0];
	if (!p || ijp_heap[0] == MAXBLOCKS) return;
	b[0] = (unsigned int)(uintptr_t)p; b[1] = (unsigned int)n; b[2] = 0;
	ijp_heap[0]++;
}

static void drop(void *p)
{
	unsigned int i;
	for (i = 0; i < ijp_heap[0]; i++)
		if (p && ijp_heap[1 + 3 * i] == (unsigned int)(uintptr_t)p) {
			ijp_heap[0]--;
			memmove(ijp_heap + 1 + 3 * i, ijp_heap + 4 + 3 * i, 12 * (ijp_heap[0] - i));
			return;
		}
}

/* The calls here are not wrapped: they reach the C library's own functions. */
void *__wrap_malloc(size_t n) { void *p = malloc(n); add(p, n); return p; }
void *__wrap_calloc(size_t k, size_t n) { void *p = calloc(k, n); add(p, k * n); return p; }
void *__wrap_realloc(void *p, size_t n) { void *q = realloc(p, n); if (q || !n) drop(p); add(q, n); return q; }
void __wrap_free(void *p) { drop(p); free(p); }
