/*
 * Keeps a snapshot of the current user and point-of-sale establishment, answers permission checks
 * against it, and in the background compares the resolver's answer with the caller's current
 * decision, logging any disagreement without refusing anything. User changes, invalidations,
 * observations and flush markers go into one bounded channel drained in order by a single consumer
 * task. That task is the only writer of the identity snapshot, while Can reads it on any thread.
 * In Off mode there is no channel or consumer, so observations and invalidations are ignored and
 * the identity stays empty.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Channels;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.BusinessServices;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Services
{
    /// <summary>
    /// L'identite est figee dans le pipeline d'observation avant d'etre resolue.
    /// </summary>
    public sealed class MauiUserPermissions
        : IUserPermissions, IUserPermissionObserver, IDisposable
    {
        /// <summary>
        /// Immutable user and establishment pair, replaced as a whole so that one reference read
        /// always yields a matching pair; None carries no user and no establishment.
        /// </summary>
        private sealed class Identity
        {
            public static readonly Identity None = new Identity(null, null);
            public Identity(User user, string establishmentId)
            {
                User = user;
                EstablishmentId = establishmentId;
            }
            public User User { get; }
            public string EstablishmentId { get; }
        }

        private enum WorkKind
        {
            Select,
            Invalidate,
            Observe,
            Marker
        }

        /// <summary>
        /// One queued item; fields that a kind does not use keep their defaults, Action labels
        /// error logs, and Done is set only for markers.
        /// </summary>
        private readonly record struct Work(
            WorkKind Kind,
            User User,
            UserPermission Permission = default,
            bool CurrentAllowed = false,
            string Action = "Select",
            UserPermissionContext Context = null,
            Func<UserPermissionContext> Factory = null,
            TaskCompletionSource Done = null)
        {
            public static Work Select(User user) { return new Work(WorkKind.Select, user); }
            public static Work Invalidate() { return new Work(WorkKind.Invalidate, null, Action: "Invalidate"); }
            public static Work Observe(
                UserPermission permission,
                bool currentAllowed,
                string action,
                UserPermissionContext context,
                Func<UserPermissionContext> factory)
            {
                return new Work(WorkKind.Observe, null, permission, currentAllowed, action, context, factory);
            }
            public static Work Marker(TaskCompletionSource done)
            {
                return new Work(WorkKind.Marker, null, Action: "Marker", Done: done);
            }
        }

        /// <summary>
        /// Once 64 items are pending, TryWrite returns false and Enqueue counts the item as dropped
        /// instead of blocking; only FlushAsync waits for room.
        /// </summary>
        private const int QueueCapacity = 64;

        private readonly UserService _Users;
        private readonly ConfigDataStore _Config;
        private readonly Brimera.CarreWebComponents.Services.IPosContext _Pos;
        private readonly Microsoft.Extensions.Logging.ILogger<MauiUserPermissions> _Logger;
        private readonly UserPermissionMode _Mode;
        private readonly Channel<Work> _Queue;
        /// <summary>
        /// Written only by the consumer task and read by Can from any thread, hence volatile.
        /// </summary>
        private volatile Identity _Identity = Identity.None;
        /// <summary>
        /// Items dropped since the last report, incremented by Enqueue and reset by the consumer.
        /// </summary>
        private int _Dropped;

        public MauiUserPermissions(
            UserService users,
            ConfigDataStore config,
            Brimera.CarreWebComponents.Services.IPosContext pos,
            Microsoft.Extensions.Logging.ILogger<MauiUserPermissions> logger,
            Microsoft.Extensions.Options.IOptions<UserPermissionOptions> options)
        {
            _Users = users;
            _Config = config;
            _Pos = pos;
            _Logger = logger;
            _Mode = options.Value.Mode;
            // Rejects integer values cast to the enum that match no member, such as
            // (UserPermissionMode)99.
            if (!Enum.IsDefined(_Mode))
            {
                throw new ArgumentOutOfRangeException(nameof(options), _Mode, "Mode de permissions inconnu.");
            }
            // Enforce only adds this warning; later code checks only for Off, so Enforce otherwise
            // runs like observation.
            if (_Mode == UserPermissionMode.Enforce)
            {
                _Logger.LogWarning("Permissions : Enforce non câblé, fonctionnement en observation sans refus d'action.");
            }
            // Off returns before the channel exists, leaving _Queue null, which Enqueue,
            // FlushAsync and Dispose all check.
            if (_Mode == UserPermissionMode.Off) return;
            _Queue = Channel.CreateBounded<Work>(new BoundedChannelOptions(QueueCapacity)
            {
                SingleReader = true,
                FullMode = BoundedChannelFullMode.Wait
            });
            // The consumer starts before the first Select is queued, and the identity becomes set
            // only once that item is processed, so Can right after construction still sees None.
            _ = Task.Run(ConsumeAsync);
            _Users.CurrentUserChanged += OnCurrentUserChanged;
            OnCurrentUserChanged();
        }

        public bool Can(UserPermission permission, UserPermissionContext context = null)
        {
            // Reads the volatile field once so the user and establishment compared below come from
            // the same snapshot.
            Identity identity = _Identity;
            context ??= CreateContext();
            // The user is passed only when the snapshot was taken at the current PosId and the
            // context targets that same establishment; a snapshot taken at establishment A while
            // the POS is now B gives the resolver a null user.
            User user = identity.EstablishmentId == _Pos.PosId
                && context.EstablishmentId == identity.EstablishmentId
                ? identity.User
                : null;
            return UserPermissionResolver.Can(user, permission, context);
        }

        public UserPermissionContext CreateContext(SalesType salesType = null, SalesOrderDetail line = null, bool isQuantityDecrease = true)
        {
            // Without a line, the status is the enum default and the send status is 0.
            return CreateContext(salesType, line?.Status ?? default, line?.SendStatus ?? 0, isQuantityDecrease);
        }

        public UserPermissionContext CreateContext(
            SalesType salesType,
            ESalesStatus salesStatus,
            int sendStatus,
            bool isQuantityDecrease = true)
        {
            return new UserPermissionContext(
                _Pos.PosId,
                ReadUseRoleSecurity(),
                salesType?.SalesTypeId,
                salesStatus,
                sendStatus,
                isQuantityDecrease);
        }

        public void Observe(
            UserPermission permission,
            bool currentAllowed,
            string action,
            UserPermissionContext context = null)
        {
            // The context is fixed at call time; when it is null, one is built later on the
            // consumer thread.
            Enqueue(Work.Observe(permission, currentAllowed, action, context, null));
        }

        public void Observe(
            UserPermission permission,
            bool currentAllowed,
            string action,
            Func<UserPermissionContext> contextFactory)
        {
            // The factory runs later on the consumer thread, so the context reflects state at
            // processing time, and a factory failure only skips this observation.
            Enqueue(Work.Observe(permission, currentAllowed, action, null, contextFactory));
        }

        public void InvalidateIdentity()
        {
            // Queued like any other item, so Can keeps returning the old identity until the
            // consumer reaches it.
            Enqueue(Work.Invalidate());
        }

        /// <summary>
        /// The marker goes through the same FIFO queue, so awaiting it completes only after every
        /// earlier item is processed; asynchronous continuations keep the caller's code off the
        /// consumer loop, and once Dispose has completed the channel WriteAsync throws.
        /// </summary>
        internal async Task FlushAsync()
        {
            if (_Queue == null) return;
            TaskCompletionSource done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            await _Queue.Writer.WriteAsync(Work.Marker(done));
            await done.Task;
        }

        /// <summary>
        /// Never blocks, and swallows any exception so callers of Observe never see one; a full or
        /// completed channel makes TryWrite fail and the item is counted as dropped.
        /// </summary>
        private void Enqueue(Work work)
        {
            try
            {
                if (_Queue != null && !_Queue.Writer.TryWrite(work))
                {
                    Interlocked.Increment(ref _Dropped);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Also called once from the constructor; if GetCurrentUser throws, no Select is queued and
        /// the identity keeps its previous value.
        /// </summary>
        private void OnCurrentUserChanged()
        {
            try
            {
                Enqueue(Work.Select(_Users.GetCurrentUser()));
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "Permissions : sélection de personne non observée.");
            }
        }

        private async Task ConsumeAsync()
        {
            // The loop ends once Dispose completes the writer and the remaining items are drained.
            await foreach (Work work in _Queue.Reader.ReadAllAsync())
            {
                try
                {
                    Process(work);
                }
                catch (Exception ex)
                {
                    _Logger.LogError(ex, "Permissions : traitement d'observation en erreur, Action={Action}.", work.Action);
                }
                finally
                {
                    // Signals in finally so FlushAsync returns even when processing throws.
                    work.Done?.TrySetResult();
                }

                // Exchange reads and resets in one step, so drops counted concurrently are
                // reported on a later pass instead of lost.
                int dropped = Interlocked.Exchange(ref _Dropped, 0);
                if (dropped > 0)
                {
                    _Logger.LogWarning("Permissions observation : {Count} observation(s) ignorée(s), file pleine.", dropped);
                }
            }
        }

        private void Process(Work work)
        {
            // Marker items match no case and only serve to signal Done.
            switch (work.Kind)
            {
                case WorkKind.Select:
                    SetIdentity(work.User, "Selection");
                    break;
                case WorkKind.Invalidate:
                    SetIdentity(null, "Invalidation");
                    break;
                case WorkKind.Observe:
                    Evaluate(work);
                    break;
            }
        }

        private void Evaluate(Work work)
        {
            // If the POS has changed since the snapshot, the identity is reset to no user at the
            // new PosId until the next Select.
            if (_Identity.EstablishmentId != _Pos.PosId)
            {
                SetIdentity(null, "Invalidation");
            }
            UserPermissionContext context;
            try
            {
                // A factory takes precedence over a given context, which takes precedence over a
                // freshly built one; if building fails, the observation is logged and skipped.
                context = work.Factory != null ? work.Factory() : work.Context ?? CreateContext();
            }
            catch (Exception ex)
            {
                _Logger.LogWarning(ex, "Permissions observation : contexte non préparé, Permission={Permission}, Action={Action}.", work.Permission, work.Action);
                return;
            }

            // The consumer is the only writer of _Identity, so Can below sees this same snapshot.
            Identity identity = _Identity;
            bool futureAllowed = Can(work.Permission, context);
            // With a real user in the matching establishment but no loaded configuration, no
            // comparison is logged at all.
            if (identity.User != null
                && identity.EstablishmentId == context.EstablishmentId
                && context.UseRoleSecurity == null)
            {
                _Logger.LogWarning(
                    "Permissions observation indisponible : configuration non chargée, Permission={Permission}, Action={Action}, EstablishmentId={EstablishmentId}",
                    work.Permission,
                    work.Action,
                    identity.EstablishmentId);
                return;
            }
            // Direction names the resolver's side: CurrentAllowed false and resolver true logs
            // FutureAllowed.
            if (futureAllowed != work.CurrentAllowed)
            {
                _Logger.LogWarning(
                    "Permissions écart {Direction} : Permission={Permission}, Action={Action}, CurrentAllowed={CurrentAllowed}, ResolverAllowed={ResolverAllowed}, UserId={UserId}, Role={Role}, EstablishmentId={EstablishmentId}, ResourceEstablishmentId={ResourceEstablishmentId}, SalesTypeId={SalesTypeId}, UseRoleSecurity={UseRoleSecurity}, SalesStatus={SalesStatus}, SendStatus={SendStatus}",
                    futureAllowed ? "FutureAllowed" : "FutureDenied",
                    work.Permission,
                    work.Action,
                    work.CurrentAllowed,
                    futureAllowed,
                    identity.User?.UserId,
                    RoleOf(identity.User),
                    identity.EstablishmentId,
                    context.EstablishmentId,
                    context.SalesTypeId,
                    context.UseRoleSecurity,
                    context.SalesStatus,
                    context.SendStatus);
            }
        }

        private void SetIdentity(User user, string reason)
        {
            // The establishment is the PosId at processing time, not when the event was raised.
            _Identity = new Identity(user, _Pos.PosId);
            _Logger.LogInformation(
                "Permissions identité {Reason} : UserId={UserId}, Role={Role}, EstablishmentId={EstablishmentId}",
                reason,
                user?.UserId,
                RoleOf(user),
                _Identity.EstablishmentId);
        }

        /// <summary>
        /// Gives null when configuration is not loaded or reading it throws; Evaluate treats null
        /// as unavailable.
        /// </summary>
        private bool? ReadUseRoleSecurity()
        {
            try
            {
                return _Config.IsConfigObjectLoaded
                    ? _Config.GetBusinessConfigurationSystemConfiguration().Data.UseRoleSecurity
                    : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Null with no user, Inconnu when role normalization throws.
        /// </summary>
        private static string RoleOf(User user)
        {
            if (user == null) return null;
            try
            {
                return NormalizedRoles.Of(user).ToString();
            }
            catch
            {
                return "Inconnu";
            }
        }

        /// <summary>
        /// The consumer finishes the pending items and exits; later Enqueue calls only count drops
        /// that are no longer reported.
        /// </summary>
        public void Dispose()
        {
            _Users.CurrentUserChanged -= OnCurrentUserChanged;
            _Queue?.Writer.TryComplete();
        }
    }
}
