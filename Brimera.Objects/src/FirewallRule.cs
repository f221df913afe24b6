/*
 * Models a firewall rule and decides whether it lets inbound TCP traffic reach a given port,
 * profile and executable. Covers returns false at the first check that fails: the rule must be
 * enabled and inbound and share a profile bit, use TCP or any protocol, list the port in
 * LocalPorts, name no specific service, and then allow any application or a matching path.
 * PortMatches parses the port list, SamePath compares paths, and ProfileName labels a single
 * profile flag.
 */
using System;
using System.IO;
using System.Linq;

namespace Brimera.Objects
{
    public sealed class FirewallRule {
        public const int ProtocolTcp = 6, ProtocolAny = 256;
        public const int ProfileDomain = 1, ProfilePrivate = 2, ProfilePublic = 4;

        public string Name { get; set; }
        public bool Enabled { get; set; }
        public bool Inbound { get; set; }
        public bool Allow { get; set; }
        public int Protocol { get; set; }
        public string LocalPorts { get; set; }
        public int Profiles { get; set; }
        public string ApplicationName { get; set; }
        public string ServiceName { get; set; }

        public bool Covers(int port, int profile, string exePath) {
            // Profiles is tested with a bitwise AND, so a rule with Profiles 6 covers profile 2 or
            // 4 but not 1.
            if (!Enabled || !Inbound || (Profiles & profile) == 0) return false;
            if (Protocol != ProtocolTcp && Protocol != ProtocolAny) return false;
            if (!PortMatches(LocalPorts, port)) return false;
            if (!string.IsNullOrWhiteSpace(ServiceName) && ServiceName.Trim() != "*") return false;
            return string.IsNullOrWhiteSpace(ApplicationName) || ApplicationName.Trim() == "*"
                || SamePath(ApplicationName, exePath); }

        public static bool PortMatches(string localPorts, int port) {
            if (string.IsNullOrWhiteSpace(localPorts)) return false;
            return localPorts.Split(',').Select(p => p.Trim()).Any(part => {
                if (part == "*") return true;
                // For "80, 8000-8010" and port 8005, the part "80" fails and the range part
                // passes. A part with two dashes or non-numeric bounds never matches, and a blank
                // list has already matched nothing.
                string[] bounds = part.Split('-');
                int low, high;
                if (bounds.Length == 1) return int.TryParse(part, out low) && low == port;
                return bounds.Length == 2 && int.TryParse(bounds[0].Trim(), out low)
                    && int.TryParse(bounds[1].Trim(), out high) && low <= port && port <= high; }); }

        public static string ProfileName(int profile) {
            switch (profile) {
                case 1: return "Domaine"; case 2: return "Privé"; case 4: return "Public";
                default: return profile.ToString(); } }

        private static bool SamePath(string a, string b) {
            if (string.IsNullOrWhiteSpace(b)) return false;
            try { return string.Equals(Path.GetFullPath(a.Trim()), Path.GetFullPath(b.Trim()),
                        StringComparison.OrdinalIgnoreCase); }
            catch (Exception) { return string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase); } } } }
