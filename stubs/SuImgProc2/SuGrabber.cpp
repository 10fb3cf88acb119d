// Stand-in for the camera grabber of the native SuImgProc2 library (see README.md, "stubs"). There
// is no camera here: once started, a thread fills the capture matrix with generated frames (a
// bright bar moving across a grey gradient) and calls the frame callback until it is stopped.
#include "SuImgProc2.h"
#include <atomic>
#include <chrono>
#include <thread>
#include <vector>

typedef void (*FrameCapturedCallback)(void* pMatCapture, uint8_t* pbtFrameUnscaledBgr24, double dCaptureTimeMs);

struct SuVidGrab
{
    SuMat* capture;
    FrameCapturedCallback callback = nullptr;
    SUIMGPROC_COLORFILTERSETTINGS colorFilter{};
    bool deinterlacing = false;
    std::chrono::steady_clock::time_point created = std::chrono::steady_clock::now();
    std::atomic<bool> running{false};
    std::thread worker;
};

static double ElapsedMs(const SuVidGrab* grab)
{
    return std::chrono::duration<double, std::milli>(std::chrono::steady_clock::now() - grab->created).count();
}

static void CaptureLoop(SuVidGrab* grab)
{
    cv::Mat& frame = grab->capture->data;
    std::vector<uint8_t> bgr(frame.total() * 3);
    for (int index = 0; grab->running; ++index)
    {
        int bar = frame.cols > 0 ? (index * 4) % frame.cols : 0;
        for (int y = 0; y < frame.rows; ++y)
            for (int x = 0; x < frame.cols; ++x)
            {
                int value = std::abs(x - bar) < 4 ? 255 : (x * 128) / std::max(frame.cols, 1);
                frame.at<int>(y, x) = value;
                std::fill_n(&bgr[(y * frame.cols + x) * 3], 3, (uint8_t)value);
            }
        if (grab->callback) grab->callback(grab->capture, bgr.data(), ElapsedMs(grab));
        std::this_thread::sleep_for(std::chrono::milliseconds(33));
    }
}

SUIMGPROC_API SuVidGrab* SUIMGPROC_CreateVidGrab(SuMat* capture)
{
    return capture ? new SuVidGrab{capture} : nullptr;
}

SUIMGPROC_API void SUIMGPROC_Stop(SuVidGrab* grab)
{
    if (!grab) return;
    grab->running = false;
    if (grab->worker.joinable()) grab->worker.join();
}

SUIMGPROC_API void SUIMGPROC_DestroyVidGrab(SuVidGrab* grab)
{
    SUIMGPROC_Stop(grab);
    delete grab;
}

SUIMGPROC_API bool SUIMGPROC_Start(SuVidGrab* grab)
{
    if (!grab || grab->running) return false;
    grab->running = true;
    grab->worker = std::thread(CaptureLoop, grab);
    return true;
}

SUIMGPROC_API int SUIMGPROC_GetCamType(SuVidGrab*) { return 6; } // SUIMGPROC_HEADCAMTYPE.Other
SUIMGPROC_API int SUIMGPROC_GetCaptureWidth(SuVidGrab* grab) { return grab ? grab->capture->data.cols : 0; }
SUIMGPROC_API int SUIMGPROC_GetCaptureHeight(SuVidGrab* grab) { return grab ? grab->capture->data.rows : 0; }
SUIMGPROC_API int SUIMGPROC_GetVideoWidth(SuVidGrab* grab) { return SUIMGPROC_GetCaptureWidth(grab); }
SUIMGPROC_API int SUIMGPROC_GetVideoHeight(SuVidGrab* grab) { return SUIMGPROC_GetCaptureHeight(grab); }
SUIMGPROC_API double SUIMGPROC_GetCurrentTime(SuVidGrab* grab) { return grab ? ElapsedMs(grab) : 0.0; }
SUIMGPROC_API bool SUIMGPROC_IsDeviceConnected(SuVidGrab* grab) { return grab != nullptr; }
SUIMGPROC_API bool SUIMGPROC_HasRollingShutter(SuVidGrab*) { return false; }

SUIMGPROC_API void SUIMGPROC_SetColorFilterSettings(SuVidGrab* grab, SUIMGPROC_COLORFILTERSETTINGS* settings)
{
    if (grab && settings) grab->colorFilter = *settings;
}

SUIMGPROC_API void SUIMGPROC_SetDeinterlacingEnabled(SuVidGrab* grab, int32_t enabled)
{
    if (grab) grab->deinterlacing = enabled != 0;
}

SUIMGPROC_API void SUIMGPROC_SetOnFrameCaptureCB(SuVidGrab* grab, FrameCapturedCallback callback)
{
    if (grab) grab->callback = callback;
}
