/* Stand-in for the eight Win32 calls that OSD.cs declares (User32.dll: ShowWindow, GetDC, ReleaseDC,
 * UpdateLayeredWindow; gdi32.dll: CreateCompatibleDC, SelectObject, DeleteObject, DeleteDC), so that
 * the OSD runs under Mono. It shows nothing: handles are not zero, calls answer success, a memory
 * DC remembers the object selected into it, and UpdateLayeredWindow writes the position and size
 * it was given to standard error. OSD.dll.config maps both DLL names to the library built from it. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

typedef struct { int32_t x, y; } point;
typedef struct { int32_t cx, cy; } size;
typedef struct { void *selected; } memory_dc;

static int screen_dc;

int ShowWindow(void *window, short command) { return 1; }

void *GetDC(void *window) { return &screen_dc; }

int ReleaseDC(void *window, void *dc) { return 1; }

int UpdateLayeredWindow(void *window, void *destination_dc, point *position, size *window_size,
                        void *source_dc, point *source_position, int32_t color_key, void *blend,
                        int32_t flags) {
  fprintf(stderr, "UpdateLayeredWindow: x=%d y=%d width=%d height=%d\n", position->x, position->y,
          window_size->cx, window_size->cy);
  return 1;
}

void *CreateCompatibleDC(void *dc) {
  memory_dc *created = malloc(sizeof(memory_dc));
  created->selected = &created->selected; /* the DC's own 1x1 bitmap */
  return created;
}

void *SelectObject(void *dc, void *object) {
  memory_dc *memory = dc;
  void *before = memory->selected;
  memory->selected = object;
  return before;
}

void *DeleteObject(void *object) { return (void *)1; }

int DeleteDC(void *dc) {
  free(dc);
  return 1;
}
