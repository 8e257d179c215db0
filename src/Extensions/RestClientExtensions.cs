/*
 * Wraps synchronous RestSharp calls so that each call is timed, logged through Serilog and, with
 * the SafeExecute overloads, retried by a Polly policy. The two Execute overloads run the request
 * and turn any exception from the call into a response carrying ErrorException. In finally, they
 * stop the stopwatch and pass request, response and timing to ExecuteToLog. SafeExecute wraps
 * Execute in a fixed-delay retry policy, so ExecuteToLog logs every attempt and the policy's
 * callback also logs every retry.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Polly;
using RestSharp;
using Serilog;

namespace Clients.EvbeNor.Extensions
{
    public static class RestClientExtensions
    {
        /// <summary>
        /// Chooses the log level from the outcome. A null response or an unsuccessful one is logged
        /// as Error, and a success as Information with anonymous request and response snapshots.
        /// </summary>
        private static void ExecuteToLog(RestClient client, RestRequest request, RestResponse response, ILogger logger, Stopwatch stopwatch)
        {
            try
            {
                var uri = request.Resource;
                // Form or query parameters (GetOrPost) become Name/Value tuples for structured
                // logging.
                var body = request.Parameters?.Where(i => i.Type == ParameterType.GetOrPost).Select(item => (item.Name, item.Value));
                // Despite the name, this collects HttpHeader parameters.
                var query = request.Parameters?.Where(i => i.Type == ParameterType.HttpHeader).Select(item => (item.Name, item.Value));
                var req = new { uri, body, query };
                var res = new { stopwatch.Elapsed, response?.StatusCode, response?.ErrorMessage, response?.ResponseUri };

                // Reached only if client.Execute itself returned null, because Execute's catch
                // always supplies a response.
                if (response == null)
                {
                    logger?.Error("{Method} {AbsolutePath} failed.", request.Method, client.BuildUri(request).AbsolutePath);
                    return;
                }

                if (response.ErrorException != null || !response.IsSuccessful)
                {
                    // Exact type comparison, so only a plain TaskCanceledException gets the short
                    // timeout message without request/response details.
                    if (response.ErrorException?.GetType() == typeof(TaskCanceledException))
                        logger.Error("{Method} {AbsolutePath} failed: Response timed out.", request.Method, client.BuildUri(request).AbsolutePath);
                    else
                        logger.Error(response.ErrorException, "{Method} {AbsolutePath} failed.\n{@Request}\n{@Response}", request.Method, client.BuildUri(request).AbsolutePath, req, res);                        
                }
                else
                {
                    // ErrorException is null on this path.
                    logger?.Information(response.ErrorException, "{Method} {AbsolutePath}\n{@Request}\n{@Response}", request.Method, client.BuildUri(request).AbsolutePath, req, res);
                }
            }
            catch (Exception e)
            {
                // Logging failures are swallowed here because this runs from Execute's finally
                // block, where an escaping exception would replace the response being returned.
                logger?.Error(e, e.Message);
            }
        }

        public static RestResponse<T> Execute<T>(this RestClient client, RestRequest request, ILogger logger)
        {
            if (client == null) throw new ArgumentNullException(nameof(client));
            if (request == null) throw new ArgumentNullException(nameof(request));

            RestResponse<T> response = null;
            var sw = Stopwatch.StartNew();

            try
            {
                response = client.Execute<T>(request);

                return response;
            }
            catch (Exception e)
            {
                // StatusCode keeps its default of 0, which SafeExecute's policy treats as a
                // retryable failure.
                response = new RestResponse<T> { ErrorException = e, ErrorMessage = e.Message };

                return response;
            }
            finally
            {                
                // Stopped before logging so Elapsed covers only the HTTP call.
                sw.Stop();

                ExecuteToLog(client, request, response, logger, sw);
            }
        }

        public static RestResponse Execute(this RestClient client, RestRequest request, ILogger logger)
        {
            if (client == null) throw new ArgumentNullException(nameof(client));
            if (request == null) throw new ArgumentNullException(nameof(request));

            RestResponse response = null;
            var sw = Stopwatch.StartNew();

            try
            {
                response = client.Execute(request);

                return response;
            }
            catch (Exception e)
            {
                response = new RestResponse { ErrorException = e, ErrorMessage = e.Message };

                return response;
            }
            finally
            {                
                sw.Stop();

                ExecuteToLog(client, request, response, logger, sw);
            }
        }

        #region Safe

        /// <summary>
        /// There are up to retryCount + 1 attempts with a fixed delay. With the defaults (5, 1), a
        /// persistently failing call runs 6 times with 1 s between attempts. When retries run out,
        /// the last response is returned rather than thrown. A null request makes Execute throw
        /// ArgumentNullException, which the result-based policy does not catch.
        /// </summary>
        public static RestResponse<T> SafeExecute<T>(this RestClient client, RestRequest request, ILogger logger, int retryCount = 5, int sleepSeconds = 1) where T : class
        {
            if (client == null) throw new ArgumentNullException(nameof(client));

            // A result is retried when no HTTP status was received (0) or when an exception was
            // recorded, even if a status code is present.
            return Policy
                .HandleResult<RestResponse<T>>(item => item.StatusCode == 0)
                .OrResult(item => item.ErrorException != null)
                .WaitAndRetry(retryCount, item => TimeSpan.FromSeconds(sleepSeconds), (restResponse, timeSpan, retryNumber, context) =>
                {
                    logger.Information("Request failed. HttpStatusCode={StatusCode}. Waiting {TimeSpan} before retrying. Attempt number {RetryNumber}. Uri={ResponseUri}; RequestResponse={Content}", restResponse.Result.StatusCode, timeSpan, retryNumber, restResponse.Result.ResponseUri, restResponse.Result.Content);
                })
                .Execute(() => Execute<T>(client, request, logger));
        }

        public static RestResponse SafeExecute(this RestClient client, RestRequest request, ILogger logger, int retryCount = 5, int sleepSeconds = 1)
        {
            if (client == null) throw new ArgumentNullException(nameof(client));

            // Unlike the generic overload, this retries only on status 0, so a response with a
            // status code and an ErrorException is returned immediately.
            return Policy
                .HandleResult<RestResponse>(item => item.StatusCode == 0)
                .WaitAndRetry(retryCount, item => TimeSpan.FromSeconds(sleepSeconds), (restResponse, timeSpan, retryNumber, context) =>
                {
                    logger.Information("Request failed. HttpStatusCode={StatusCode}. Waiting {TimeSpan} before retrying. Attempt number {RetryNumber}. Uri={ResponseUri}; RequestResponse={Content}", restResponse.Result.StatusCode, timeSpan, retryNumber, restResponse.Result.ResponseUri, restResponse.Result.Content);
                })
                .Execute(() => Execute(client, request, logger));
        }

        #endregion
    }
}
