/*
 * 替身：串口 LED 屏与语音板的控制库 CommControl.dll（SCLED 以 DllImport 调用，见
 * src/PMSForPark_CenterComputer/BLL/hardwareSetting/SCLED.cs）。
 * Stand-in for the native CommControl.dll that drives the serial LED and voice board. It exports the
 * 34 functions SCLED declares, with the same signatures, talks to no serial port, and records every
 * call (function, values, result) as one line in a text log:
 *   $PMS_DEVICE_LOG/CommControl.log when that variable names a folder, else
 *   devices/CommControl.log beside this library (scripts/native.sh builds it into stubs/CommControl/,
 *   and the build copies it beside each program, so: beside the program).
 * Board state kept as the real board would: the port opened by ControlPortInit (calls while it is
 * closed fail with -1), the control id set by SetControlId.
 * Byte arrays have the fixed lengths of the board protocol as SCLED builds them: 15 bytes of display
 * configuration (3 screens x 5), 42 bytes of screen characters (2 attribute bytes + GBK text), 7 bytes
 * of plate (province code 1..33 + ASCII). Screen text is logged as UTF-8 (converted from GBK with
 * iconv) besides the raw bytes in hex; the plate is logged with its province.
 * Built by scripts/native.sh: gcc -shared -fPIC -o stubs/CommControl/libCommControl.so ...
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <iconv.h>
#include <limits.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))

#define DIS_CONFIG_LEN 15
#define DIS_CHARS_LEN 42
#define LICENSE_LEN 7

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int port_open = 0;          /* 0: closed */
static int port_num = 0;           /* the port ControlPortInit opened */
static unsigned short control_id = 0;

/* SCLED.GetLicense 的省份编码 1..33 */
static const char *provinces[] = {
    "", "京", "津", "沪", "渝", "冀", "豫", "云", "辽", "黑", "湘", "皖", "鲁", "新", "苏", "浙", "赣",
    "鄂", "桂", "甘", "晋", "蒙", "陕", "吉", "闽", "贵", "粤", "青", "藏", "川", "宁", "琼", "军", "警"};

/* 日志文件：$PMS_DEVICE_LOG/CommControl.log，或本库所在目录下 devices/CommControl.log */
static void log_path(char *path, size_t size)
{
    const char *dir = getenv("PMS_DEVICE_LOG");
    char base[PATH_MAX];
    if (dir != NULL && dir[0] != '\0') {
        snprintf(base, sizeof base, "%s", dir);
    } else {
        Dl_info info;
        const char *lib = NULL;
        if (dladdr((void *)&log_path, &info) != 0 && info.dli_fname != NULL)
            lib = info.dli_fname;
        const char *slash = lib != NULL ? strrchr(lib, '/') : NULL;
        if (slash != NULL)
            snprintf(base, sizeof base, "%.*s/devices", (int)(slash - lib), lib);
        else
            snprintf(base, sizeof base, "devices");
    }
    /* mkdir -p */
    char tmp[PATH_MAX];
    snprintf(tmp, sizeof tmp, "%s", base);
    for (char *p = tmp + 1; *p != '\0'; p++) {
        if (*p == '/') {
            *p = '\0';
            mkdir(tmp, 0777);
            *p = '/';
        }
    }
    mkdir(tmp, 0777);
    snprintf(path, size, "%s/CommControl.log", base);
}

/* 一次调用一行：时间 函数名 参数... -> 返回值 */
static int record(int ret, const char *func, const char *fmt, ...)
{
    char args[4096] = "";
    if (fmt != NULL) {
        va_list ap;
        va_start(ap, fmt);
        vsnprintf(args, sizeof args, fmt, ap);
        va_end(ap);
    }
    struct timespec ts;
    clock_gettime(CLOCK_REALTIME, &ts);
    struct tm tm;
    localtime_r(&ts.tv_sec, &tm);
    char when[32];
    strftime(when, sizeof when, "%Y-%m-%d %H:%M:%S", &tm);

    char path[PATH_MAX];
    log_path(path, sizeof path);
    FILE *f = fopen(path, "a");
    if (f != NULL) {
        fprintf(f, "%s.%03ld %s%s%s -> %d\n", when, ts.tv_nsec / 1000000, func, args[0] ? " " : "", args, ret);
        fclose(f);
    }
    return ret;
}

static void hex(const unsigned char *b, int n, char *out, size_t size)
{
    size_t pos = 0;
    out[0] = '\0';
    for (int i = 0; i < n && pos + 3 <= size; i++)
        pos += snprintf(out + pos, size - pos, "%02X", b[i]);
}

/* 屏字符：2 个属性字节 + GBK 文字（以 0 结束），文字转成 UTF-8 */
static void dis_chars(const unsigned char *b, char *out, size_t size)
{
    char raw[DIS_CHARS_LEN + 1];
    int n = 0;
    for (int i = 2; i < DIS_CHARS_LEN && b[i] != 0; i++)
        raw[n++] = (char)b[i];
    raw[n] = '\0';
    char codes[2 * DIS_CHARS_LEN + 1];
    hex(b, DIS_CHARS_LEN, codes, sizeof codes);

    char text[4 * DIS_CHARS_LEN + 1] = "";
    iconv_t cd = iconv_open("UTF-8", "GBK");
    if (cd != (iconv_t)-1) {
        char *in = raw, *o = text;
        size_t inleft = (size_t)n, outleft = sizeof text - 1;
        if (iconv(cd, &in, &inleft, &o, &outleft) == (size_t)-1)
            snprintf(text, sizeof text, "%s", raw);
        else
            *o = '\0';
        iconv_close(cd);
    } else {
        snprintf(text, sizeof text, "%s", raw);
    }
    snprintf(out, size, "attr=0x%02X arrange=0x%02X text=\"%s\" bytes=%s", b[0], b[1], text, codes);
}

/* 车牌：省份编码 + 6 个 ASCII */
static void license(const unsigned char *b, char *out, size_t size)
{
    char rest[LICENSE_LEN];
    int n = 0;
    for (int i = 1; i < LICENSE_LEN; i++)
        rest[n++] = b[i] >= 32 && b[i] < 127 ? (char)b[i] : '?';
    rest[n] = '\0';
    char codes[2 * LICENSE_LEN + 1];
    hex(b, LICENSE_LEN, codes, sizeof codes);
    const char *prov = b[0] >= 1 && b[0] <= 33 ? provinces[b[0]] : "?";
    snprintf(out, size, "plate=\"%s%s\" bytes=%s", prov, rest, codes);
}

/* 串口未打开时返回 -1 */
#define NEED_PORT() (port_open ? 0 : -1)

EXPORT int ControlPortInit(int nport)
{
    pthread_mutex_lock(&lock);
    int ret = -1;
    if (nport > 0) {
        port_open = 1;
        port_num = nport;
        ret = 0;
    }
    record(ret, "ControlPortInit", "nport=%d", nport);
    pthread_mutex_unlock(&lock);
    return ret;
}

EXPORT int ControlPortClose(void)
{
    pthread_mutex_lock(&lock);
    int ret = NEED_PORT();
    record(ret, "ControlPortClose", "port=%d", port_num);
    port_open = 0;
    port_num = 0;
    pthread_mutex_unlock(&lock);
    return ret;
}

EXPORT int ComQueryConectState(void)
{
    pthread_mutex_lock(&lock);
    int ret = record(NEED_PORT(), "ComQueryConectState", "port=%d id=%u", port_num, control_id);
    pthread_mutex_unlock(&lock);
    return ret;
}

EXPORT int SetControlId(unsigned short id)
{
    pthread_mutex_lock(&lock);
    int ret = NEED_PORT();
    if (ret == 0)
        control_id = id;
    record(ret, "SetControlId", "id=%u", id);
    pthread_mutex_unlock(&lock);
    return ret;
}

EXPORT int ComSetTime(int wait_ack)
{
    pthread_mutex_lock(&lock);
    time_t now = time(NULL);
    struct tm tm;
    localtime_r(&now, &tm);
    char when[32];
    strftime(when, sizeof when, "%Y-%m-%d %H:%M:%S", &tm);
    int ret = record(NEED_PORT(), "ComSetTime", "wait_ack=%d id=%u time=\"%s\"", wait_ack, control_id, when);
    pthread_mutex_unlock(&lock);
    return ret;
}

static int led_config(const char *func, int wait_ack, int led_num, int led_level, int is_out_location, unsigned short max_car_void)
{
    pthread_mutex_lock(&lock);
    int ret = record(NEED_PORT(), func, "wait_ack=%d id=%u led_num=%d led_level=%d is_out_location=%d max_car_void=%u",
                     wait_ack, control_id, led_num, led_level, is_out_location, max_car_void);
    pthread_mutex_unlock(&lock);
    return ret;
}

EXPORT int ComSetLedConfigData(int wait_ack, int led_num, int led_level, int is_out_location, unsigned short max_car_void)
{
    return led_config("ComSetLedConfigData", wait_ack, led_num, led_level, is_out_location, max_car_void);
}

EXPORT int ComChangeLedConfigData(int wait_ack, int led_num, int led_level, int is_out_location, unsigned short max_car_void)
{
    return led_config("ComChangeLedConfigData", wait_ack, led_num, led_level, is_out_location, max_car_void);
}

/* 3 屏 x (屏号, 表现形式, 翻页速度, 翻页间隔, 停留时间) */
EXPORT int ComSetLedDisConfigData(int wait_ack, const unsigned char *param)
{
    pthread_mutex_lock(&lock);
    char screens[256] = "";
    size_t pos = 0;
    for (int s = 0; s < 3 && param != NULL; s++) {
        const unsigned char *p = param + 5 * s;
        pos += snprintf(screens + pos, sizeof screens - pos, "%sscreen%d=%u,%u,%u,%u,%u", s ? " " : "", s + 1,
                        p[0], p[1], p[2], p[3], p[4]);
    }
    int ret = record(param == NULL ? -1 : NEED_PORT(), "ComSetLedDisConfigData", "wait_ack=%d id=%u %s",
                     wait_ack, control_id, screens);
    pthread_mutex_unlock(&lock);
    return ret;
}

static int chars(const char *func, int wait_ack, const unsigned char *param)
{
    pthread_mutex_lock(&lock);
    char text[512] = "";
    if (param != NULL)
        dis_chars(param, text, sizeof text);
    int ret = record(param == NULL ? -1 : NEED_PORT(), func, "wait_ack=%d id=%u %s", wait_ack, control_id, text);
    pthread_mutex_unlock(&lock);
    return ret;
}

EXPORT int ComSetLed1DisChars(int wait_ack, const unsigned char *param) { return chars("ComSetLed1DisChars", wait_ack, param); }
EXPORT int ComSetLed2DisChars(int wait_ack, const unsigned char *param) { return chars("ComSetLed2DisChars", wait_ack, param); }
EXPORT int ComSetLed3DisChars(int wait_ack, const unsigned char *param) { return chars("ComSetLed3DisChars", wait_ack, param); }
EXPORT int ComChangeLed1DisChars(int wait_ack, const unsigned char *param) { return chars("ComChangeLed1DisChars", wait_ack, param); }
EXPORT int ComChangeLed2DisChars(int wait_ack, const unsigned char *param) { return chars("ComChangeLed2DisChars", wait_ack, param); }
EXPORT int ComChangeLed3DisChars(int wait_ack, const unsigned char *param) { return chars("ComChangeLed3DisChars", wait_ack, param); }

/* 只有 wait_ack 或没有参数的命令 */
static int plain(const char *func, int wait_ack)
{
    pthread_mutex_lock(&lock);
    int ret = wait_ack < 0 ? record(NEED_PORT(), func, "id=%u", control_id)
                           : record(NEED_PORT(), func, "wait_ack=%d id=%u", wait_ack, control_id);
    pthread_mutex_unlock(&lock);
    return ret;
}

EXPORT int ComSetDefaultData(int wait_ack) { return plain("ComSetDefaultData", wait_ack); }
EXPORT int ComControlReset(void) { return plain("ComControlReset", -1); }
EXPORT int ComControlLedOff(void) { return plain("ComControlLedOff", -1); }
EXPORT int ComControlLedEnterTest(void) { return plain("ComControlLedEnterTest", -1); }
EXPORT int ComControlLedPuse(void) { return plain("ComControlLedPuse", -1); }
EXPORT int ComControlLedContinue(void) { return plain("ComControlLedContinue", -1); }
EXPORT int ComControlLedNormal(int wait_ack) { return plain("ComControlLedNormal", wait_ack); }
EXPORT int ComControlReport1(int wait_ack) { return plain("ComControlReport1", wait_ack); }
EXPORT int ComControlReport3(int wait_ack) { return plain("ComControlReport3", wait_ack); }
EXPORT int ComControlReport7(int wait_ack) { return plain("ComControlReport7", wait_ack); }

/* 语音：车牌 [+ 日期/天时分/金额] */
static int speak(const char *func, int wait_ack, const unsigned char *param, const char *more)
{
    pthread_mutex_lock(&lock);
    char plate[128] = "";
    if (param != NULL)
        license(param, plate, sizeof plate);
    int ret = record(param == NULL ? -1 : NEED_PORT(), func, "wait_ack=%d id=%u %s%s%s", wait_ack, control_id,
                     plate, more[0] ? " " : "", more);
    pthread_mutex_unlock(&lock);
    return ret;
}

EXPORT int ComControlReport2(int wait_ack, const unsigned char *param) { return speak("ComControlReport2", wait_ack, param, ""); }
EXPORT int ComControlReport9(int wait_ack, const unsigned char *param) { return speak("ComControlReport9", wait_ack, param, ""); }
EXPORT int ComControlReport10(int wait_ack, const unsigned char *param) { return speak("ComControlReport10", wait_ack, param, ""); }

EXPORT int ComControlReport8(int wait_ack, const unsigned char *param, unsigned short car_date)
{
    char more[64];
    snprintf(more, sizeof more, "car_date=%u", car_date);
    return speak("ComControlReport8", wait_ack, param, more);
}

EXPORT int ComControlReport11(int wait_ack, const unsigned char *param, unsigned short car_date)
{
    char more[64];
    snprintf(more, sizeof more, "car_date=%u", car_date);
    return speak("ComControlReport11", wait_ack, param, more);
}

EXPORT int ComControlReport12(int wait_ack, const unsigned char *param, unsigned short day, int hour, int min, int cost_point, unsigned short cost_int)
{
    char more[160];
    snprintf(more, sizeof more, "day=%u hour=%d min=%d cost_point=%d cost_int=%u", day, hour, min, cost_point, cost_int);
    return speak("ComControlReport12", wait_ack, param, more);
}

EXPORT int ComControlReport13(int wait_ack, const unsigned char *param, unsigned short day, int hour, int min, int cost_point, unsigned short cost_int)
{
    char more[160];
    snprintf(more, sizeof more, "day=%u hour=%d min=%d cost_point=%d cost_int=%u", day, hour, min, cost_point, cost_int);
    return speak("ComControlReport13", wait_ack, param, more);
}

EXPORT int ComControlReport4(int wait_ack, unsigned short car_date)
{
    pthread_mutex_lock(&lock);
    int ret = record(NEED_PORT(), "ComControlReport4", "wait_ack=%d id=%u car_date=%u", wait_ack, control_id, car_date);
    pthread_mutex_unlock(&lock);
    return ret;
}

EXPORT int ComControlReport5(int wait_ack, unsigned short day, int hour, int min)
{
    pthread_mutex_lock(&lock);
    int ret = record(NEED_PORT(), "ComControlReport5", "wait_ack=%d id=%u day=%u hour=%d min=%d", wait_ack, control_id, day, hour, min);
    pthread_mutex_unlock(&lock);
    return ret;
}

EXPORT int ComControlReport6(int wait_ack, int cost_point, unsigned short cost_int)
{
    pthread_mutex_lock(&lock);
    int ret = record(NEED_PORT(), "ComControlReport6", "wait_ack=%d id=%u cost_point=%d cost_int=%u", wait_ack, control_id, cost_point, cost_int);
    pthread_mutex_unlock(&lock);
    return ret;
}
