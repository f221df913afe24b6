/*
 * Wraps stores for display. One class groups several stores under a name and chooses a reference
 * store among them. The other holds a single store and uses a store-specific API service to
 * refresh its real-time data and post messages to its point of sale. Failures are reported through
 * the observable Info text or a failed ApiResult rather than thrown, except when the reference
 * store of an empty group is requested.
 */
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;
using SelvoLio.TechnicalServices;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels
{
    public partial class UserStoreGroupModel : ObservableObject
    {
        [ObservableProperty]
        List<UserStore> _UserStores = [];

        public string GroupName { get; private set; }

        /// <summary>
        /// Retourne le premier UserStore qui a Info.IsRef == true dans la liste UserStores,
        /// sinon retourne le premier UserStore de la liste.
        /// </summary>
        public UserStore RefUserStore
        {
            get
            {
                // Callers must make sure the group holds at least one store before reading this
                // property.
                if (UserStores.Count == 0)
                    throw new InvalidOperationException("No UserStore available in this group.");

                var refItem = UserStores.Where(it => it.Info.IsRef)
                                        .FirstOrDefault();

                // If several stores are flagged IsRef, the first flagged one wins. If none is
                // flagged, the first store in the list is used.
                return refItem ?? UserStores[0];
            }
        }

        [ObservableProperty]
        string _Info;

        public UserStoreGroupModel(string groupName, IEnumerable<UserStore> userStores)
        {
            GroupName = groupName;
            // The stores are copied into the backing field directly, so construction raises no
            // property-change notification.
            _UserStores.AddRange(userStores);
        }
    }

    public partial class UserStoreModel : ObservableObject
    {
        public Microsoft.Extensions.Logging.ILogger<UserStoreModel> Logger { get; private set; }
        public Microsoft.Extensions.Logging.ILoggerFactory LoggerFactory { get; private set; }
        public UniversalApiService UniversalApiService { get; private set; }
        public IApiRequestProvider ApiRequestProvider { get; private set; }
        [ObservableProperty]
        UserStore _UserStore;
        [ObservableProperty]
        RealTimeData _RealTimeData;
        [ObservableProperty]
        string _Info;

        public UserStoreModel(UserStore userStore, IApiRequestProvider apiRequestProvider, ILoggerFactory loggerFactory)
        {
            _UserStore = userStore;
            LoggerFactory = loggerFactory;
            // Real-time data requests go through this service, which wraps a provider built for
            // this store. PostMessage instead calls the shared provider and sets PosId itself.
            UniversalApiService = new UniversalApiService(new UniversalStoreRequestProvider(userStore, apiRequestProvider),
                                                          LoggerFactory.CreateLogger<UniversalApiService>());
            ApiRequestProvider = apiRequestProvider;
            Logger = LoggerFactory.CreateLogger<UserStoreModel>();
        }

        public async Task RefreshRealTimeData()
        {
            ApiResult<RealTimeData> rdResult = await UniversalApiService.ExecuteGet<RealTimeData>("/RealTimeData/RealTimeData");

            if (rdResult.IsSuccess &&
                rdResult.Data != null)
            {
                // Clearing Info removes any earlier error text. On failure, RealTimeData keeps its
                // last successful value.
                RealTimeData = rdResult.Data;
                Info = null;
            }
            else
            {
                Info = $"Echec de récupération des données : {rdResult.ErrorMessage}";
            }
        }

        /// <summary>
        /// Gets the name of the server machine.
        /// </summary>
        public string GetServerMachineName()
        {
            if (string.IsNullOrEmpty(UserStore.PosId))
                return null;

            // The machine name is the second '|' segment. For example, "A|SRV01|x" gives "SRV01",
            // while a PosId with no '|' gives null.
            var split = UserStore.PosId.Split('|');

            if (split.Length > 1)
                return split[1];

            return null;
        }

        /// <summary>
        /// Posts a message to the point of sale of this store.
        /// </summary>
        public async Task<ApiResult<Message>> PostMessage(Message message)
        {
            try
            {
                // ImportProductConfig messages are logged by action only, without serializing
                // their content.
                if (message.Action == "ImportProductConfig")
                    Logger.LogInformation($"PostMessage {UserStore.PosId} : ImportProductConfig");
                else
                    Logger.LogInformation($"PostMessage {UserStore.PosId} : {Message.Serialize(message)}");

                PostMessageRequest request = new PostMessageRequest();
                request.MessageAction = message.Action;
                // Both times use local time: the message applies at once and expires ten minutes
                // later.
                request.ExpirationTime = DateTime.Now.AddMinutes(10.0);
                request.ApplyTime = DateTime.Now;
                request.MessageContent = message.Content;
                request.PosId = UserStore.PosId;
                await ApiRequestProvider.PostMessageRequestAsync(request);
                // On success, the result wraps the input message itself.
                return ApiResult<Message>.Success(message);
            }
            catch (Exception ex)
            {
                // Any exception from logging, serialization or the request is caught and returned
                // as a failure carrying its message.
                Logger.LogError(ex, $"PostMessage {UserStore.PosId} : {ex.Message}");
                return ApiResult<Message>.Failure(ex.Message, ex);
            }
        }
    }
}
