/*
 * Registry of TapiCallContext objects. Each new context is indexed both under a newly generated
 * Guid and under the call's number converted to international form by INTapiServices. Lookups by
 * number or Guid return null when no entry exists. A separately stored Guid of the last missed
 * call lets that context be fetched later. One lock covers both dictionaries and that Guid.
 */
using JulMar.Atapi;
using System;
using System.Collections.Generic;

namespace Velrinex.Client.Windows.TelephonyIntegration
{
    public class TapiCallContexts
    {
        private readonly Dictionary<string, TapiCallContext> _callIdToContext;
        private readonly Dictionary<Guid, TapiCallContext> _tapiCallGuidToContext;
        private readonly object _sync;
        private readonly INTapiServices _tapiServices;
        private Guid _lastMissedCallId;

        public TapiCallContexts(INTapiServices tapiServices)
        {
            _tapiServices = tapiServices;
            _sync = new object();

            _callIdToContext = new Dictionary<string, TapiCallContext>();
            _tapiCallGuidToContext = new Dictionary<Guid, TapiCallContext>();
            _lastMissedCallId = Guid.Empty;
        }

        public TapiCallContext AddContext(TapiCall tapiCall)
        {
            lock (_sync)
            {
                var context = new TapiCallContext();
                context.SetCall(tapiCall);


                AddOrUpdate(
                    Guid.NewGuid(),
                    context,
                    _tapiCallGuidToContext);

                // A later call from the same number replaces the earlier context in the number
                // index, while the earlier one stays in the Guid index.
                var number = GetNumberAsKey(tapiCall);
                AddOrUpdate(
                    number,
                    context,
                    _callIdToContext);

                return context;
            }
        }

        private void AddOrUpdate<TKey, TVal>(TKey key, TVal val, Dictionary<TKey, TVal> container)
        {
            if (container.ContainsKey(key))
                container[key] = val;
            else
                container.Add(key, val);
        }

        private string GetNumberAsKey(TapiCall tapiCall)
        {
            // Outbound calls are keyed by the called id and all other calls by the caller id.
            var numberSource = (tapiCall.CallOrigin & CallOrigin.Outbound) == CallOrigin.Outbound
                ? tapiCall.CalledId
                : tapiCall.CallerId;

            // GetCallContext(string) finds an entry only when given the number in this same
            // converted form.
            return _tapiServices.NumberToInternational(numberSource);
        }

        public TapiCallContext GetCallContext(string number)
        {
            lock (_sync)
            {
                return _callIdToContext.TryGetValue(number, out var context) 
                    ? context 
                    : null;
            }
        }

        public TapiCallContext GetCallContext(Guid tapiCallId)
        {
            lock (_sync)
            {
                return _tapiCallGuidToContext.TryGetValue(tapiCallId, out var context)
                    ? context 
                    : null;
            }
        }

        public void SetLastMissedCallId(Guid callId)
        {
            lock (_sync)
            {
                _lastMissedCallId = callId;
            }
        }

        public TapiCallContext GetCallContextFromLastMissedCall()
        {
            lock (_sync)
            {
                // Until SetLastMissedCallId is called, the key is Guid.Empty, which no AddContext
                // entry uses, so this returns null.
                return _tapiCallGuidToContext.TryGetValue(_lastMissedCallId, out var context)
                    ? context
                    : null;
            }
        }
    }
}
