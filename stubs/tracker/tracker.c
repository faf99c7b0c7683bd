/*
 * Stand-in for the native face-tracker plugin (libDalravexTrackerUnityPlugin.so) and its vision
 * library (libVisageVision.so, built from this same file). It does no face detection: the face
 * comes from the text file named by the environment variable TRACKER_FACE, one item a line,
 * '#' starting a comment:
 *
 *   translation X Y Z        head position (the units that Tracker adds to the glasses' pose)
 *   rotation X Y Z           head rotation, in degrees
 *   focus F                  camera focal length, normalised (Tracker turns it into a field of view)
 *   strip W                  width in pixels of the credit-card strip that _detectStrip finds
 *   ipd D                    interpupillary distance in metres, until _setIPD changes it
 *   point G I X Y Z U V      feature point I of group G: X Y Z in metres relative to the head,
 *                            U V its normalised 2D position in the image
 *
 * The status is 1 while the tracker is started, a frame has been written and the face has points,
 * and 0 otherwise or after _stopTracker. Absolute 3D points are the relative ones plus the
 * translation; an unknown point is 0. A bool result is a C int.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_POINTS 256

typedef struct { int group, index; float x, y, z, u, v; } point_t;

static float translation[3], rotation[3], focus = 1.0f, ipd;
static double strip;
static point_t points[MAX_POINTS];
static int point_count, initialised, started, frame_written;

void _loadVisageVision(void) {}

static void read_face(void)
{
    const char *path = getenv("TRACKER_FACE");
    FILE *f = path ? fopen(path, "r") : NULL;
    char line[256];
    point_count = 0;
    if (!f) { fprintf(stderr, "tracker: no face file (TRACKER_FACE)\n"); return; }
    while (fgets(line, sizeof line, f)) {
        point_t p;
        if (sscanf(line, "translation %f %f %f", &translation[0], &translation[1], &translation[2]) == 3) continue;
        if (sscanf(line, "rotation %f %f %f", &rotation[0], &rotation[1], &rotation[2]) == 3) continue;
        if (sscanf(line, "focus %f", &focus) == 1) continue;
        if (sscanf(line, "strip %lf", &strip) == 1) continue;
        if (sscanf(line, "ipd %f", &ipd) == 1) continue;
        if (sscanf(line, "point %d %d %f %f %f %f %f", &p.group, &p.index, &p.x, &p.y, &p.z, &p.u, &p.v) == 7 && point_count < MAX_POINTS)
            points[point_count++] = p;
    }
    fclose(f);
}

void _initTracker(const char *configuration, int width, int height)
{
    FILE *f = fopen(configuration, "r");
    initialised = f != NULL;
    started = frame_written = 0;
    if (!f) { fprintf(stderr, "tracker: cannot read configuration %s\n", configuration); return; }
    fclose(f);
    read_face();
}

static int status(void) { return initialised && started && frame_written && point_count > 0; }

void _startTracker(void) { started = 1; }
void _trackFromImage(int width, int height, int orientation, int flip) { started = 1; }
void _stopTracker(void) { started = 0; frame_written = 0; }
void _writeFrame(const void *pixels) { if (started) frame_written = 1; }
void _bindTexture(int id) {}
int _isAutoStopped(void) { return 0; }

void _get3DData(float *tx, float *ty, float *tz, float *rx, float *ry, float *rz, int *st)
{
    int s = status();
    *tx = s ? translation[0] : 0; *ty = s ? translation[1] : 0; *tz = s ? translation[2] : 0;
    *rx = s ? rotation[0] : 0; *ry = s ? rotation[1] : 0; *rz = s ? rotation[2] : 0;
    *st = s;
}

void _getCameraInfo(float *f) { *f = focus; }

int _getFaceModel(int *vertexNumber, float *vertices, int *triangleNumber, int *triangles, float *texCoords)
{
    *vertexNumber = 0; *triangleNumber = 0;
    return 0;
}

char *_getTrackingResults(void)
{
    char *text = malloc(128);
    snprintf(text, 128, "status %d points %d", status(), point_count);
    return text;
}

static const point_t *find(int group, int index)
{
    for (int i = 0; i < point_count; i++)
        if (points[i].group == group && points[i].index == index) return &points[i];
    return NULL;
}

/* kind 0: 2D (u v), 1: absolute 3D, 2: relative 3D */
static int feature_points(int kind, int n, const int *groups, const int *indices, float *out)
{
    int width = kind == 0 ? 2 : 3;
    for (int i = 0; i < n; i++) {
        const point_t *p = find(groups[i], indices[i]);
        float v[3] = {0, 0, 0};
        if (p && kind == 0) { v[0] = p->u; v[1] = p->v; }
        if (p && kind > 0) { v[0] = p->x; v[1] = p->y; v[2] = p->z; }
        if (p && kind == 1) for (int k = 0; k < 3; k++) v[k] += translation[k];
        memcpy(out + i * width, v, width * sizeof(float));
    }
    return status();
}

int _getFeaturePoints2D(int n, const int *g, const int *i, float *out) { return feature_points(0, n, g, i, out); }
int _getFeaturePoints3D(int n, const int *g, const int *i, float *out) { return feature_points(1, n, g, i, out); }
int _getFeaturePoints3DRelative(int n, const int *g, const int *i, float *out) { return feature_points(2, n, g, i, out); }

void _setIPD(float value) { ipd = value; }
float _getIPD(void) { return ipd; }
double _detectStrip(void) { return frame_written ? strip : 0; }
