/*
 * Holds the nested helper types for the point-of-sale order view model: cart row sources, kitchen
 * reprint entries and a chain that steps through accepted batch lines one at a time.
 */
using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

public partial class PosOrderViewModel : BasePosPageViewModel
{
    /// <summary>
    /// Being static, this task is shared by every instance; because it starts completed, awaiting
    /// it returns at once until another task is assigned.
    /// </summary>
    static Task
        S_EditRelease = Task.CompletedTask;

    readonly record struct CartRowSource(PosSalesOrderDetailModel Model, bool IsSubDetail);

    sealed class KitchenLineReprint
    {
        public KitchenLineReprint(string name, Guid[] detailIds)
        {
            Name = name;
            DetailIds = detailIds;
            // Each reprint entry starts out pending.
            IsPending = true;
        }

        public string Name { get; }

        public Guid[] DetailIds { get; }

        public bool IsPending { get; set; }

        public Message Message { get; set; }
    }

    sealed class OrderChain
    {
        public OrderChain(string action, OpenCustomerOrderBatchLine[] preview, OpenCustomerOrderBatchLine[] lines)
        {
            Action = action;
            Preview = preview;
            Lines = lines;
            // Waiting and Total use the same filter, so Total stays at the starting queue size;
            // for example, five lines with three accepted one-by-one give Total 3 and three queued
            // lines.
            Waiting = new Queue<OpenCustomerOrderBatchLine>(lines.Where(line => line.Accepted && line.OneByOne));
            Total = lines.Count(line => line.Accepted && line.OneByOne);
            Done = new HashSet<Guid>();
        }

        public string Action { get; }

        public OpenCustomerOrderBatchLine[] Preview { get; }

        public OpenCustomerOrderBatchLine[] Lines { get; }

        public Queue<OpenCustomerOrderBatchLine> Waiting { get; }

        public int Total { get; }

        public HashSet<Guid> Done { get; }

        public OpenCustomerOrderBatchLine Current { get; set; }
    }
}
