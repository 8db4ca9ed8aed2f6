/*
 * Sends analytics events to a JSON endpoint in batches of MaxLogCount and keeps a per-user queue
 * of events that could not be sent. PostOpLogsWait builds one VoRequestBody per batch, posts it,
 * and returns the events the server accepted. On a normal send, a batch rejected with a status
 * other than 400, 413 or 500 is added to RetryEvents under the lock on that list. A one-shot timer
 * resends each queued entry through PostOpLogsWait with isRetry false and removes what went
 * through. Only a call that had an accepted batch restarts that timer while events are queued.
 */
using Newtonsoft.Json;
using elvitro.Http;
using elvitro.NetService;
using elvitro.NetService.Model;
using elvitro.PelteLio.Model;
using elvitro.Utils;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Timers;
using Timer = System.Timers.Timer;

namespace elvitro.PelteLio
{
    public static class PelteLioHelper
    {
        /// <summary>
        /// Sent with every request as the X-MCS-AppKey header.
        /// </summary>
        private static string app_key = "YOUR_APP_KEY";
        /// <summary>
        /// Base address; each batch is posted to this address plus /v2/event/json.
        /// </summary>
        private static string host = "https://log-sdk.example";

        /// <summary>
        /// Reported as header.app_name in every request body.
        /// </summary>
        private static string app_name = "dradevopc";
        /// <summary>
        /// Last serialized hardware info, kept across calls. It is replaced only when a read on a
        /// reported major version of 10 or later returns non-null, so on older versions it stays
        /// null.
        /// </summary>
        private static string current_hardwareInfo;
        /// <summary>
        /// Batch size for one request.
        /// </summary>
        const int MaxLogCount = 10;

        /// <summary>
        /// Queue of unsent events, one RetryEntity per user as matched by UserInfoEquals. Changes
        /// to it are made under a lock on the list itself.
        /// </summary>
        static List<RetryEntity> RetryEvents=new List<RetryEntity>();
        /// <summary>
        /// Runs one retry pass per Start; AutoReset is false, so it never repeats on its own.
        /// </summary>
        static Timer RetryTimer;
        /// <summary>
        /// Has a count of one, so retry passes never overlap; a second Elapsed waits until the
        /// first releases it.
        /// </summary>
        static System.Threading.SemaphoreSlim startRetryTimerEvent = new System.Threading.SemaphoreSlim(1, 1);
        /// <summary>
        /// Set under lockObject just before RetryTimer.Start and cleared at the end of a pass, so a
        /// pass already scheduled or running is not scheduled again.
        /// </summary>
        static bool RetryTimerIsRunning = false;
        /// <summary>
        /// Guards the check-and-set of RetryTimerIsRunning in PostOpLogsWait.
        /// </summary>
        static object lockObject = new object();

        static PelteLioHelper()
        {
            RetryTimer = new Timer();
            RetryTimer.AutoReset = false;
            RetryTimer.Interval = 5000;
            // With AutoReset false, enabling the timer here makes it fire once, 5000 ms after the
            // class is first used. After that it fires only when PostOpLogsWait calls Start.
            RetryTimer.Enabled = true;
            
            RetryTimer.Elapsed +=async  (o, s) =>
            {
                 await startRetryTimerEvent.WaitAsync().ConfigureAwait(false);

                Log.Logger.Information("rerty event start");
                if (RetryEvents.Any())
                {
                    // Walking backwards means removing entry i shifts only entries already
                    // visited. Entries that failed sends append meanwhile sit above the start
                    // index and wait for a later pass.
                    for (int i = RetryEvents.Count - 1; i >= 0; i--)
                    {
                        var currentRetry = RetryEvents[i];
                        
                        // With isRetry false, a batch that fails again is not queued as a new
                        // entry, because it is still in this entry and only accepted events are
                        // removed below. A blank device id also no longer stops the send.
                        var success_events= await PostOpLogsWait(currentRetry.Events, currentRetry.oPUserInfo, false);

                        // Only a fully sent entry is dropped; a partial success just trims the
                        // events that went through. Both happen under the lock that a failed send
                        // takes to queue more events for this user, so none queued meanwhile is lost.
                        lock (RetryEvents)
                        {
                            // Example: an entry of 12 events goes out as batches of 10 and 2. If
                            // both are accepted, the counts match and the entry is removed. If
                            // only the first is, 10 events are trimmed and 2 remain.
                            if (success_events.Count == currentRetry.Events.Count)
                            {
                                RetryEvents.Remove(currentRetry);

                               
                                Log.Logger.Information($"rerty event clear user->{currentRetry.oPUserInfo?.Rid} isAdult-{currentRetry.oPUserInfo?.IsAdult}");
                            }
                            else if (success_events.Count > 0)
                            {
                                // Matching uses the event objects in success_events, which are the
                                // same instances taken from this entry's list.
                                var count = currentRetry.Events.RemoveAll(x => success_events.Contains(x));
                                Log.Logger.Information($"rerty event sucess count->{count}");
                            }
                        }
                    }
                }
                else
                    Log.Logger.Information($"rerty event count 0");
                startRetryTimerEvent.Release();

                // Clearing the flag lets the next send with an accepted batch and a non-empty
                // queue schedule another pass. A pass never restarts itself, because the flag is
                // still true while it runs.
                RetryTimerIsRunning = false;
            };
            
        }

        /// <summary>
        /// Returns the accepted events in send order. Events queued for retry, or dropped on 400,
        /// 413 or 500, are not in the result. The whole send runs inside Task.Run on the thread
        /// pool.
        /// </summary>
        [System.Runtime.Versioning.SupportedOSPlatform("windows")]
        public static async System.Threading.Tasks.Task<List<PelteLio.Model.VoEvent>> PostOpLogsWait(List<PelteLio.Model.VoEvent> op_events, OPUserInfo user = null, bool isRetry = true)
        {
            return await System.Threading.Tasks.Task.Run(async () =>
            {
                // Failed batches to queue for this user; the finally block moves them into
                // RetryEvents.
                List<PelteLio.Model.VoEvent> need_retry_events = new List<PelteLio.Model.VoEvent>();
                List<PelteLio.Model.VoEvent> success_events = new List<PelteLio.Model.VoEvent>();

                // Only a call with at least one accepted batch may start the retry timer below.
                var have_success = false;
                try
                {
                    Dictionary<string, string> headers = new Dictionary<string, string>() {
                        { "Content-Type", "application/json" },
                        { "X-MCS-AppKey", app_key }
                    };

                    var device_id = await AppHelper.GetDeviceIdAsync(false);

                    // Sent as custom.creat_time in every batch of this call.
                    string creat_time = await AppHelper.GetDeviceCreatTimeAsync(false);

                    // On a normal send with no device id, every event is queued and an empty list
                    // is returned. The finally block still queues them, but the timer start below
                    // is skipped. A later retry pass passes isRetry false and sends them even
                    // without a device id.
                    if (string.IsNullOrWhiteSpace(device_id) && isRetry)
                    {
                        need_retry_events.AddRange(op_events);
                        return success_events;
                    }

                    // Removes nulls from the caller's list itself, so a retry entry or a list
                    // given to PostOpLogs also loses its null items.
                    int null_count= op_events.RemoveAll(x => x == null);
                    if (null_count > 0)
                    {
                        Log.Logger.Debug($"bi remove null count {null_count}");
                    }
                    // The loop consumes this copy batch by batch, so it does not shorten
                    // op_events.
                    var send_events = new List<PelteLio.Model.VoEvent>(op_events);
                    // Because this is a do-while, an empty list still makes one request, with an
                    // empty events array.
                    do
                    {
                        Log.Logger.Debug($"bi send count->{send_events.Count}");
                        

                        // Example with 23 events: batches of 10, 10 and 3, so three POSTs. Each
                        // batch is a new list holding the same event objects.
                        var current_send_events = send_events.Take(MaxLogCount).ToList();

                        //仅在win10及以后获取硬件信息
                        if (Environment.OSVersion.Version.Major >= 10)
                        {
                            // Read only on a reported major version of 10 or later. A null result
                            // keeps the previously cached string.
                            var hardwareInfo = new HardwareInfo().GetHardwareInfo();
                            if (hardwareInfo != null)
                            {
                                current_hardwareInfo = SerializationHelper.GetSerialization(hardwareInfo);
                            }
                        }

                        //获取硬件IDGUID
                        var MachineGuid = OSHelper.GetMachineGuid();

                        // Header values are read again for every batch. For is_finished, IsAdult 0
                        // gives the first label. Any other value, or a null user (null == 0 is
                        // false), gives the second. A null user also leaves user_unique_id null.
                        VoRequestBody op_request_body = new PelteLio.Model.VoRequestBody()
                        {                            
                            header = new VoHeader()
                            {
                                app_name = app_name,
                                app_channel = AppHelper.GetChannel(),
                                os_name = "windows",
                                os_version = OSHelper.GetOSVersionAndCaption(),
                                app_version =AppHelper.GetVersion(),

                                custom = new
                                {
                                    is_finished = user?.IsAdult == 0 ? "未实名" : "成年",
                                    creat_time= creat_time,
                                    channel =  AppHelper.GetSecondChannel(),
                                    sort_number = AppHelper.GetChannelNumber(),
                                    second_id = AppHelper.GetOriginalChannel(),
                                    second_channel = AppHelper.GetOriginalChannel(),
                                    original_scchannel = AppHelper.GetOriginalScChannel(),
                                    fir_act_tm = AppHelper.GetFirstActiveTime(),//first_active_time
                                    third_id = AppHelper.GetChannel(),
                                    third_channel = AppHelper.GetSecondChannel(),
                                    act_time = AppHelper.GetLastActiveTime(),
                                    version_no = AppHelper.GetVersionNumber(),
                                    os_count = Environment.Is64BitOperatingSystem ? "64位" : "32位",
                                    mk_guid = AppHelper.GetGuid(),
                                    card_id = $"cpuid:{ OSHelper.GetCPUSerialNumber()},hard_disk_serial:{ OSHelper.GetDiskDriveSerialNumber()},protogenetic_mac:{ OSHelper.GetProtogeneticMac()},motherboard_serial:{ OSHelper.GetMainboardSerialNumber()},machine_guid:{ OSHelper.GetMachineGuid()}",
                                    hardware_info= current_hardwareInfo,
                                    simulator_exist_emulator = AppHelper.ExistSimulator() ? "存在" : "不存在",
                                    guid = MachineGuid,
                                    auto_startup= OPNetGlobalSetting.MK.GetBooleanOrDefault("auto_startup", true)? "是" : "否"
                                }

                            },
                            events = current_send_events,

                            user = new VoUser()
                            {
                                user_unique_id = user?.Rid.ToString(),
                                device_id = device_id
                            }
                        };

                        var body = SerializationHelper.GetSerialization(op_request_body);

                        // One POST per batch, carrying the JSON content type and app key headers.
                        var response = await HttpHelper.PostAsync<RestApiResponse<string>>(host + "/v2/event/json", body, headers);

                        // An accepted batch counts as sent and lets this call start the retry
                        // timer.
                        if (response.IsSuccessful)
                        {
                            success_events.AddRange(current_send_events);
                            Log.Logger.Debug($"log send success count->{current_send_events.Count} {string.Join(",",current_send_events.Select(x=>x.opevent))} msg->{response.Content}");
                            have_success = true;
                        }
                        else
                        {
                            //bad request 需要直接丢弃该消息，否则有可能因为某个NG的请求拖垮了其他正常的log一同发送失败
                            //注意：4xx 表示客户端异常 (其中 429 Too Many Requests 对于请求过快需要重发)
                            if (response.StatusCode == HttpStatusCode.BadRequest
                                || response.StatusCode == HttpStatusCode.RequestEntityTooLarge
                                || response.StatusCode == HttpStatusCode.InternalServerError  ) //太大了记录了也没用
                            {
                            }
                            else if (isRetry)
                            {
                                // Batches rejected with 400, 413 or 500 go into neither list: a
                                // normal send loses them, and in a retry pass they stay in the
                                // entry. Any other status, 429 included, is queued only when
                                // isRetry is true.
                                need_retry_events.AddRange(current_send_events);
                            }

                            // failed sum count is the number of queued user entries, not of
                            // events.
                            Log.Logger.Warning($"ov log failed code->{response.StatusCode} err:{response.ErrorMessage} content: {response?.Response.Content} failed count->{current_send_events.Count} failed sum count->{RetryEvents.Count}");
                        }

                        // Moves past the batch whatever its outcome, so a failed batch is not sent
                        // again within this call.
                        send_events.RemoveRange(0, current_send_events.Count);
                    }
                    while (send_events.Any());
                }
                catch (Exception ex)
                {
                    // An exception ends the loop. Accepted batches are still returned and failed
                    // ones still queued, but events not yet sent end up in neither.
                    Log.Logger.Error(ex, MethodBase.GetCurrentMethod().Name);
                }
                finally
                {
                    //添加到错误池
                    if (need_retry_events.Any())
                    {
                        // Runs after the early return and after an exception too, so batches that
                        // failed before either still reach the queue.
                        lock (RetryEvents)
                        {
                            // A user who already has an entry gets the new events added to it
                            // rather than a second entry.
                            if (RetryEvents.Exists(x => x.UserInfoEquals(user)))
                            {
                                // A new list replaces the queued one instead of growing it, since a
                                // retry pass may be sending the queued list at this moment.
                                var retry = RetryEvents.Find(x => x.UserInfoEquals(user));
                                retry.Events = retry.Events.Concat(need_retry_events).ToList();
                                Log.Logger.Debug($"new  add retry events to user -> {user?.Rid} count ->{need_retry_events.Count}");
                            }
                            else
                            {
                                // The new entry takes need_retry_events itself as its list.
                                RetryEvents.Add(new RetryEntity()
                                {
                                    Events = need_retry_events,
                                    oPUserInfo = user
                                });
                                Log.Logger.Debug($"new userinfo add retry events count ->{need_retry_events.Count}");
                            }
                        }
                    }


                }//end finally
                // Reached only when the try block did not return early.
                lock (lockObject)
                {
                    // Example: with entries queued, no pass pending and one accepted batch in this
                    // call, the timer starts. A call where every batch failed leaves it stopped
                    // until some later call succeeds.
                    if (RetryTimerIsRunning ==false && RetryEvents.Count>0 && have_success)
                    {
                        RetryTimerIsRunning = true;
                        RetryTimer.Start();
                    }
                }

                // This is the list the retry pass compares against its entry.
                return success_events;
            }).ConfigureAwait(false);
        }

        [System.Runtime.Versioning.SupportedOSPlatform("windows")]
        public static async System.Threading.Tasks.Task PostPelteLioWait(PelteLio.Model.VoEvent op_event, OPUserInfo user = null)
        {
            // The returned list is discarded, so the caller learns only that the attempt ended,
            // not whether the event was sent or queued.
            await PostOpLogsWait(new List<PelteLio.Model.VoEvent>() { op_event }, user).ConfigureAwait(false);
        }

        [System.Runtime.Versioning.SupportedOSPlatform("windows")]
        public static void PostOpLogs(List<PelteLio.Model.VoEvent> op_events, OPUserInfo userInfo = null)
        {
            // Starts the send and returns at once. The task is not kept, so callers cannot await
            // or observe it.
            System.Threading.Tasks.Task.Run(async () =>
            {
                await PostOpLogsWait(op_events, userInfo).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }

        [System.Runtime.Versioning.SupportedOSPlatform("windows")]
        public static void PostPelteLio(PelteLio.Model.VoEvent op_event, OPUserInfo userInfo = null)
        {
            // Fire and forget form of PostPelteLioWait.
            System.Threading.Tasks.Task.Run(async () =>
            {
                // Nothing holds this task, so the outcome shows only in the log.
                await PostPelteLioWait(op_event, userInfo).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }
    }
}
