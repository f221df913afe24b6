/*
 * Checks in parallel whether a TCP connection can be opened to each address and port pair,
 * returning one bool per pair in input order. Each pair runs in its own task and writes only its
 * own slot of the shared result array. Probe blocks until every task ends.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Brimera.Objects
{
    public static class HealthPrinterProbe {
        public static bool[] Probe(IList<string> addresses, IList<int> ports, int timeoutMs) {
            if (timeoutMs <= 0) throw new ArgumentOutOfRangeException("timeoutMs");
            if (addresses.Count != ports.Count)
                throw new ArgumentException("Les listes d'adresses et de ports doivent avoir la même longueur.");
            var reachable = new bool[addresses.Count];
            var tasks = new Task[addresses.Count];
            for (int i = 0; i < addresses.Count; i++) {
                // Copies locales pour que chaque tâche capture sa propre adresse/port/case du résultat.
                int index = i;
                string address = addresses[i];
                int port = ports[i];
                tasks[i] = Task.Run(() => {
                    try {
                        using (var client = new TcpClient()) {
                            IAsyncResult pending = client.BeginConnect(address, port, null, null);
                            using (System.Threading.WaitHandle timeout = pending.AsyncWaitHandle) {
                                // On timeout the task returns with its slot still at the default
                                // false, and the using block disposes the client.
                                if (!timeout.WaitOne(timeoutMs)) return; }
                            // EndConnect throws when the connection failed, for example when it
                            // was refused, and the catch turns that into false.
                            client.EndConnect(pending);
                            reachable[index] = true; } }
                    catch (Exception) { reachable[index] = false; } }); }
            Task.WaitAll(tasks);
            return reachable; } } }
