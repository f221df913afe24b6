/*
 * Wraps the shared universal API client in typed calls for point-of-sale machines: licences,
 * registration, pairing tokens, reading and saving machines, printing, diagnostics and database
 * maintenance. Each request method forwards a fixed route and a payload or id string to the client
 * and returns its ApiResult unchanged. NewMachine builds a default machine locally, and
 * RegisterPosMachineApiAsync posts that object. UpdatePosMachineApiAsync chains two calls: it
 * fetches a machine, applies a caller's change to it, then saves it through
 * SavePosMachineApiAsync.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Licences;
using Brimera.Security;
using Brimera.TechnicalServices;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
    public class PosMachineApiService
    {
        /// <summary>
        /// Injected once in the constructor; every request below goes through this client, so its
        /// configuration decides base address, serialization and error handling for all of them.
        /// </summary>
        private readonly IUniversalApiService _UniversalApiRequestService;

        public PosMachineApiService(IUniversalApiService universalApiService)
        {
            _UniversalApiRequestService = universalApiService;
        }

        /// <summary>
        /// The caller's number is passed through as the id string as it stands; the Guid-based
        /// calls below format their ids with ToString first.
        /// </summary>
        public async Task<ApiResult<CustomerLine>> GetCustomerVendor(string number)
        {
            return await _UniversalApiRequestService.ExecuteGetWithId<CustomerLine>(
                "/PosMachine/GetVendor",
                number);
        }

        /// <summary>
        /// The Guid is sent in its default ToString form, 32 hex digits in hyphenated groups, as
        /// the id segment of the request.
        /// </summary>
        public async Task<ApiResult<PosMachine>> GetLicenceApiAsync(Guid posMachineId)
        {
            return await _UniversalApiRequestService.ExecuteGetWithId<PosMachine>(
                "/PosMachine/GetLicence",
                posMachineId.ToString());
        }

        public async Task<ApiResult<PosMachineLicenceOptions>> GetLicenceOptionsApiAsync(Guid posMachineId)
        {
            return await _UniversalApiRequestService.ExecuteGetWithId<PosMachineLicenceOptions>(
                "/PosMachine/LicenceOptions",
                posMachineId.ToString());
        }

        public async Task<ApiResult<InstalledSystem>> GetInstalledSystemApiAsync()
        {
            return await _UniversalApiRequestService.ExecuteGet<InstalledSystem>(
                "/PosMachine/InstalledSystem");
        }

        /// <summary>
        /// The bool in the result is whatever the server returns for the submitted form; a failed
        /// request is reported through the ApiResult, not through this value.
        /// </summary>
        public async Task<ApiResult<bool>> SendLicenceRequest(LicenceRequestForm licenceRequestForm)
        {
            return await _UniversalApiRequestService.ExecutePost<bool>(
                "/PosMachine/LicenceRequestForm",
                licenceRequestForm);
        }

        public async Task<ApiResult<PosMachine[]>> GetPosMachinesApiAsync()
        {
            return await _UniversalApiRequestService.ExecuteGet<PosMachine[]>(
                "/PosMachine/PosMachines");
        }

        /// <summary>
        /// Only PosMachineId is read from the argument, so a machine with just its id set is
        /// enough; a null argument throws before any request is made.
        /// </summary>
        public async Task<ApiResult<bool>> DeletePosMachineApiAsync(PosMachine posMachine)
        {
            return await _UniversalApiRequestService.ExecuteDelete(
                "/PosMachine/PosMachine",
                posMachine.PosMachineId.ToString());
        }

        /// <summary>
        /// Computed locally by ServiceIdHelper from the three arguments, with no server call and no
        /// use of the API client.
        /// </summary>
        public string GetServiceId(Guid posMachineId, string posMachineName, string brimeraCode)
        {
            return ServiceIdHelper.ComputeNewServiceId(posMachineId, posMachineName, brimeraCode);
        }

        /// <summary>
        /// Builds the object only and sends nothing: the machine starts active but not activated,
        /// with no service id, no image and no local IP, fixed size and position, and a modified
        /// date read from the client's server clock.
        /// </summary>
        public PosMachine NewMachine(Guid posMachineId, string deviceName, string deviceTypeCode)
        {
            bool isActive = true;
            bool isActivated = false;
            return new PosMachine()
            {
                CashDrawerCode = "1",
                ServiceId = null,
                PosMachineId = posMachineId,
                DeviceType = deviceTypeCode,
                IsActive = isActive,
                DeviceName = deviceName,
                SystemConfiguration = ESystemConfiguration.TreasurerManager,
                // NORMALY WE SHOULD HAVE SOMETHING HERE... BUT WE PUT 0 TO IDENTIFY .... GOOD OK DO NOT CHANGE ANUTHING : FOR ADMIN PROFIL DO NOT MODIFY THIS
                PosMachineProfilId = Guid.Empty,
                Height = 80,
                Width = 120,
                ImageSource = null,
                Top = 10,
                Left = 10,
                LocalIp = null,
                IsActivated = isActivated,
                xModifiedDate = _UniversalApiRequestService.ServerDateTimeNow,
            };
        }

        /// <summary>
        /// Posts the default machine from NewMachine, so every registration carries those initial
        /// values plus the caller's id, name and device type.
        /// </summary>
        public async Task<ApiResult<PosMachine>> RegisterPosMachineApiAsync(Guid posMachineId, string deviceName, string deviceTypeCode)
        {
            var posMachine = NewMachine(posMachineId, deviceName, deviceTypeCode);
            return await _UniversalApiRequestService.ExecutePost<PosMachine>(
                "/PosMachine/Register",
                posMachine);
        }

        /// <summary>
        /// The request carries the machine id plus two fixed strings for Path and Emitter; the
        /// server's token comes back in the result.
        /// </summary>
        public async Task<ApiResult<DevicePairingTokenResult>> RequestPairingTokenApiAsync(Guid posMachineId)
        {
            return await _UniversalApiRequestService.ExecutePost<DevicePairingTokenResult>(
                "/PosMachine/PairingToken",
                new DevicePairingTokenRequest { PosMachineId = posMachineId, Path = "L", Emitter = "BO" });
        }

        public async Task<ApiResult<PosMachine>> GetPosMachineApiAsync(PosMachine posMachine)
        {
            return await _UniversalApiRequestService.ExecuteGetWithId<PosMachine>(
                "/PosMachine/PosMachine",
                posMachine.PosMachineId.ToString());
        }

        /// <summary>
        /// The change runs on a freshly fetched copy, not on the argument, which supplies only its
        /// id and, on failure, its name.
        /// </summary>
        public async Task<ApiResult<PosMachine>> UpdatePosMachineApiAsync(PosMachine posMachine, Action<PosMachine> change)
        {
            var response = await GetPosMachineApiAsync(posMachine);
            if (!response.IsSuccess || response.Data == null)
            {
                // If the server gave no error message, the machine's Name becomes the failure
                // text.
                return ApiResult<PosMachine>.Failure(response.ErrorMessage ?? posMachine.Name);
            }

            // change the device and save it
            change(response.Data);
            // Replaces the fetched timestamp, so the saved payload carries DateTime.MinValue
            // instead of the server's last value.
            response.Data.xModifiedDate = DateTime.MinValue;
            return await SavePosMachineApiAsync(response.Data);
        }

        /// <summary>
        /// Uses the same route as the single-machine read and delete; only the HTTP verb differs.
        /// </summary>
        public async Task<ApiResult<PosMachine>> SavePosMachineApiAsync(PosMachine posMachine)
        {
            return await _UniversalApiRequestService.ExecutePost<PosMachine>(
                "/PosMachine/PosMachine",
                posMachine);
        }

        /// <summary>
        /// Goes to the Print controller rather than PosMachine, even though it lives in this
        /// service.
        /// </summary>
        public async Task<ApiResult<CommonPrintResult>> ServerPrintAsync(PrintRequest request)
        {
            return await _UniversalApiRequestService.ExecutePost<CommonPrintResult>(
                "/Print/ServerPrint",
                request);
        }

        // Get the app version of a PosMachine
        public async Task<ApiResult<string>> GetAppVersionApiAsync()
        {
            return await _UniversalApiRequestService.ExecuteGet<string>(
                "/PosMachine/AppVersion");
        }

        // Get platform diagnostics from the server
        public async Task<ApiResult<MachineDiagnostics>> GetDiagnosticsApiAsync()
        {
            return await _UniversalApiRequestService.ExecuteGet<MachineDiagnostics>(
                "/PosMachine/Diagnostics");
        }

        // Get the list of connected service IDs from the server
        public async Task<ApiResult<List<string>>> GetConnectedServicesApiAsync()
        {
            return await _UniversalApiRequestService.ExecuteGet<List<string>>(
                "/PosMachine/ConnectedServices");
        }

        /// <summary>
        /// Shrink the platform database to reclaim unused space.
        /// </summary>
        public async Task<ApiResult<bool>> ShrinkDatabaseApiAsync()
        {
            // No body is sent; the Long client configuration is chosen for this request only.
            return await _UniversalApiRequestService.ExecutePost<bool>(
                "/PosMachine/ShrinkDatabase", null,
                httpClientConfiguration: EHttpClientConfiguration.Long);
        }

        /// <summary>
        /// Repair the platform database with the given option.
        /// </summary>
        public async Task<ApiResult<bool>> RepairDatabaseApiAsync(int option)
        {
            // The integer option is posted as the raw request body, again with the Long client
            // configuration.
            return await _UniversalApiRequestService.ExecutePost<bool>(
                "/PosMachine/RepairDatabase", option,
                httpClientConfiguration: EHttpClientConfiguration.Long);
        }
    }
}
