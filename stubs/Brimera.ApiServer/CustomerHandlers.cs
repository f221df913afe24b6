// Stand-in for the Brimera API server, which is not in this code: the routes the back office's customer tools call
// (the customer list and sheet, account balances and limits, the accounts at a date, quotations), answered from what
// is kept: customers, their person details and first address, their account movements and own limits, quotations.
using System.Globalization;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    private const string Devis = "Devis";

    private void MapCustomers()
    {
        Crud("Customer", "/Customer/Customer", "/Customer/Customers");
        // A customer read carries its account's balance and what is left to bill, from what is kept.
        var customerRoute = _Routes["/Customer/Customer"];
        Map("/Customer/Customer", call => call.Request.Verb == ApiRequestVerbs.GET && _Store.Get("Customer", call.Id("Customer")) is { } customer
            ? call.Ok(WithAccount(customer))
            : customerRoute(call));
        Map("/Customer/CustomerLines", CustomerLines);
        Map("/Customer/CustomerByLogin", call => call.Ok(FindCustomer("Login", call.Id("Customer"))));
        Map("/Customer/CustomerByEmail", call => call.Ok(FindCustomer("Email", call.Id("Customer"))));
        Map("/Customer/CustomerByAccountNumber", call => call.Ok(FindCustomer("AccountNumber", call.Id("Customer"))));
        Map("/Customer/PersonDetails", SavePerson);
        Map("/Customer/UpsertFromSirene", UpsertFromSirene);
        Map("/Customer/PrimaryAddress", SavePrimaryAddress);

        Map("/CustomerAccount/AccountBalance", call => _Store.Get("Customer", call.Id("Customer")) is { } customer
            ? call.Ok(AccountResult(customer))
            : Call.Refuse(ApiResponseStatusCodes.NotFound, "Customer not found"));
        Map("/CustomerAccount/Transaction", AddTransaction);
        Map("/CustomerAccount/AccountLines", call => call.Ok(new JArray(_Store.All("Customer").Select(AccountLine))));
        Map("/CustomerAccount/AccountsToDate", AccountsToDate);
        Map("/CustomerOutstanding/List", call => call.Ok(new JArray(_Store.All("Customer").Select(customer => new JObject
        {
            ["CustomerId"] = customer["CustomerId"],
            ["OwnLimit"] = _Store.Get("CustomerOutstanding", Text(customer, "CustomerId"))?["OwnLimit"],
            ["ToBill"] = SessionDue(Text(customer, "CustomerId")),
        }))));
        Map("/CustomerOutstanding/Set", SetOutstanding);

        Map("/Quotation/Quotations", call => call.Ok(new JArray(Quotations(call.Object))));
        Map("/Quotation/Settings", call => call.Ok(QuotationSettings()));
        Map("/Quotation/SetReminderDays", call =>
        {
            JObject settings = QuotationSettings();
            settings["ReminderDays"] = (int)Number(call.Object["Days"]);
            return call.Ok(_Store.Put("QuotationSettings", settings));
        });
        Map("/Quotation/Terms", call => call.Ok(_Store.Get("Quotation", call.Id("SalesOrder"))?["Terms"] ?? new JObject()));
        Map("/Quotation/SetTerms", call => _Store.Get("Quotation", Text(call.Object, "SalesOrderId")) is { } quotation
            ? call.Ok(_Store.Put("Quotation", Set(quotation, "Terms", call.Object["Terms"]))["Terms"])
            : Call.Refuse(ApiResponseStatusCodes.NotFound, "Quotation not found"));
        Map("/Billing/BillContent", BillContent);
        Map("/Billing/BillDocuments", call => call.Ok(new JArray(BillDocuments(call.Object))));
        Map("/Billing/BillDashboard", call => call.Ok(BillDashboard.Compute(_Store.All("BillDocument")
            .Where(document => call.Id("Customer") is not { } id || !Guid.TryParse(id, out Guid customerId) || customerId == Guid.Empty || Is(Text(document, "CustomerId"), id))
            .Select(document => document.ToObject<BillDocument>()))));
        Map("/Quotation/Accept", call => ChangeQuotation(call, QuotationStates.Accepted));
        Map("/Quotation/Duplicate", DuplicateQuotation);
        Map("/Quotation/Deliveries", call => call.Ok(_Store.Get("Quotation", call.Id("SalesOrder"))?["Deliveries"] ?? new JArray()));
    }

    private static JObject Set(JObject item, string name, JToken value)
    {
        item[name] = value;
        return item;
    }

    private JObject FindCustomer(string property, string value) => _Store.All("Customer")
        .FirstOrDefault(customer => !string.IsNullOrEmpty(value) && Is(Text(customer, property), value)) is { } found ? WithAccount(found) : null;

    private JObject WithAccount(JObject customer)
    {
        customer["CustomerAccountBalance"] = Balance(Text(customer, "CustomerId"));
        customer["SessionTotalDue"] = SessionDue(Text(customer, "CustomerId"));
        return customer;
    }

    /// <summary>The account's movements (credits positive, debits negative), oldest first.</summary>
    private IEnumerable<JObject> Movements(string customerId) => _Store.All("CustomerAccountMovement")
        .Where(movement => Is(Text(movement, "CustomerId"), customerId))
        .OrderBy(movement => Date(movement["Date"]));

    private decimal Balance(string customerId) => Movements(customerId).Sum(movement => Number(movement["Value"]));

    /// <summary>What is left to bill: the open, unclosed orders put on the customer.</summary>
    private decimal SessionDue(string customerId) => _Store.All("SalesOrder")
        .Where(order => Is(Text(order, "CustomerId"), customerId) && Text(order, "DocumentType") != Devis
            && Date(order["ClosedDate"]) == null && (int)Number(order["Status"]) != StatusCanceled)
        .Sum(order => Number(order["TotalDue"]));

    /// <summary>A kept customer as the list shows it: its person details, first address and account.</summary>
    private JObject Line(JObject customer)
    {
        string id = Text(customer, "CustomerId");
        JObject person = _Store.Get("CustomerPerson", id) ?? new JObject();
        JObject address = _Store.Get("CustomerAddress", id)?["Address"] as JObject ?? new JObject();
        return new JObject
        {
            ["CustomerId"] = id,
            ["CreateDate"] = customer["CreateDate"] ?? customer["xModifiedDate"],
            ["AccountNumber"] = customer["AccountNumber"],
            ["Description"] = customer["Description"],
            ["Login"] = customer["Login"],
            ["Email"] = customer["Email"],
            ["Email2"] = customer["Email2"],
            ["FirstName"] = person["FirstName"],
            ["LastName"] = person["LastName"],
            ["Gender"] = person["Gender"],
            ["Phone"] = person["Phone"],
            ["Mobile"] = person["Mobile"],
            ["PrimaryAddressLine1"] = address["AddressLine1"],
            ["PrimaryAddressCity"] = address["City"],
            ["PrimaryAddressPostalCode"] = address["PostalCode"],
            ["IsActive"] = (bool?)customer["IsActive"] ?? false,
            ["Status"] = (int)Number(customer["Status"]),
            ["Options"] = customer["Options"],
            ["IsSociety"] = (bool?)customer["IsSociety"] ?? false,
            ["GroupInfo"] = customer["GroupInfo"],
            ["AdvertisingOption"] = customer["ExtraI1"],
            ["AccountBalance"] = Balance(id),
            ["SessionTotalDue"] = SessionDue(id),
            ["LastVisitDate"] = customer["LastVisitDate"],
            ["VisitCount"] = (int)Number(customer["VisitCount"]),
        };
    }

    /// <summary>
    /// The lines of the customers the filters keep (keywords in the login, names, account number, emails, phones
    /// or city; contained or leading), sorted as asked, one page of them, with the totals of all kept.
    /// </summary>
    private ApiResponse CustomerLines(Call call)
    {
        JObject filters = call.Object["CustomerFilters"] as JObject ?? new JObject();
        string keywords = Text(filters, "Keywords")?.Trim();
        bool contains = (bool?)filters["KeywordsContains"] == true;
        var lines = _Store.All("Customer").Select(Line).Where(line =>
                (string.IsNullOrEmpty(Text(filters, "AccountNumber")) || Is(Text(line, "AccountNumber"), Text(filters, "AccountNumber")))
                && (string.IsNullOrEmpty(keywords) || new[] { "Login", "AccountNumber", "Description", "FirstName", "LastName", "Email", "Email2", "Phone", "Mobile", "PrimaryAddressCity" }
                    .Any(name => Text(line, name) is { } value && (contains
                        ? value.Contains(keywords, StringComparison.OrdinalIgnoreCase)
                        : value.StartsWith(keywords, StringComparison.OrdinalIgnoreCase))))
                && (string.IsNullOrEmpty(Text(filters, "LoginStartWith")) || Text(line, "Login")?.StartsWith(Text(filters, "LoginStartWith"), StringComparison.OrdinalIgnoreCase) == true)
                && (filters["MaxStatus"] is not { Type: JTokenType.Integer } max || Number(line["Status"]) <= (int)max)
                && (filters["IsActive"] is not { Type: JTokenType.Boolean } active || (bool?)line["IsActive"] == (bool)active)
                && (filters["IsSociety"] is not { Type: JTokenType.Boolean } society || ((bool?)line["IsSociety"] ?? false) == (bool)society)
                && ((bool?)filters["IsOnlyDebit"] != true || Number(line["AccountBalance"]) < 0))
            .ToList();
        JProperty order = (call.Object["CustomerOrderby"] as JObject)?.Properties().FirstOrDefault(it => it.Value.Type == JTokenType.String);
        if (order != null)
        {
            lines = (Is((string)order.Value, "DESC")
                ? lines.OrderByDescending(line => Text(line, order.Name), StringComparer.OrdinalIgnoreCase)
                : lines.OrderBy(line => Text(line, order.Name), StringComparer.OrdinalIgnoreCase)).ToList();
        }
        int skip = (int)Number(call.Object["SkipRows"]);
        int size = call.Object["PageSize"] is { Type: JTokenType.Integer } pageSize ? (int)pageSize : lines.Count;
        return call.Ok(new JObject
        {
            ["CustomerLines"] = new JArray(lines.Skip(skip).Take(size)),
            ["TotalCount"] = lines.Count,
            ["TotalAccountBalance"] = lines.Sum(line => Number(line["AccountBalance"])),
            ["TotalSessionTotalDue"] = lines.Sum(line => Number(line["SessionTotalDue"])),
        });
    }

    /// <summary>
    /// The company's customer (the one whose SIRET starts with the SIREN sent) takes the company's name, codes and
    /// address; without one, a customer is made, its login the company's name (numbered when taken).
    /// </summary>
    private ApiResponse UpsertFromSirene(Call call)
    {
        JObject company = call.Object;
        string siren = Text(company, "Siren") ?? string.Empty;
        JObject customer = siren.Length == 0 ? null : _Store.All("Customer").FirstOrDefault(it => Text(it, "AltId1")?.StartsWith(siren, StringComparison.Ordinal) == true);
        if (customer == null)
        {
            string login = new string((Text(company, "CompanyName") ?? siren).ToUpperInvariant().Where(char.IsLetterOrDigit).ToArray());
            string candidate = login;
            for (int number = 2; FindCustomer("Login", candidate) != null; number++)
            {
                candidate = login + number.ToString(CultureInfo.InvariantCulture);
            }
            customer = new JObject { ["Login"] = candidate, ["AltId1"] = siren, ["CreateDate"] = Now(), ["IsActive"] = true, ["Status"] = 0, ["VisitCount"] = 0 };
        }
        customer["Description"] = company["CompanyName"];
        customer["IsSociety"] = company["IsSociety"];
        customer["AltId2"] = company["NafCode"];
        customer["AltId3"] = company["VatNumber"];
        if (!string.IsNullOrWhiteSpace(Text(company, "ContactName")))
        {
            customer["ContactName"] = company["ContactName"];
        }
        customer = _Store.Put("Customer", customer);
        if (!string.IsNullOrWhiteSpace(Text(company, "AddressLine1")))
        {
            _Store.Put("CustomerAddress", new JObject
            {
                ["CustomerAddressId"] = customer["CustomerId"],
                ["Address"] = new JObject
                {
                    ["AddressId"] = Guid.NewGuid().ToString(),
                    ["AddressLine1"] = company["AddressLine1"],
                    ["PostalCode"] = company["PostalCode"],
                    ["City"] = company["City"],
                    ["Country"] = company["Country"] ?? "FRANCE",
                },
            });
        }
        return call.Ok(WithAccount(customer));
    }

    /// <summary>The person details of a customer are kept beside it; the customer is answered.</summary>
    private ApiResponse SavePerson(Call call)
    {
        string id = Text(call.Object, "CustomerId");
        if (_Store.Get("Customer", id) is not { } customer)
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, "Customer not found");
        }
        JObject person = (JObject)call.Object.DeepClone();
        person["CustomerPersonId"] = id;
        _Store.Put("CustomerPerson", person);
        return call.Ok(customer);
    }

    /// <summary>The customer's first address becomes the one sent; its addresses are answered.</summary>
    private ApiResponse SavePrimaryAddress(Call call)
    {
        string id = Text(call.Object, "CustomerId");
        if (_Store.Get("Customer", id) is not { } customer || call.Object["Address"] is not JObject address)
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, "Customer or address missing");
        }
        if (!Guid.TryParse(Text(customer, "PersonId"), out _))
        {
            // A customer gets its person with its first address.
            customer["PersonId"] = Guid.NewGuid().ToString();
            _Store.Put("Customer", customer);
        }
        _Store.Put("CustomerAddress", new JObject { ["CustomerAddressId"] = id, ["Address"] = address });
        return call.Ok(new JArray(new JObject
        {
            ["PersonId"] = customer["PersonId"],
            ["AddressId"] = address["AddressId"],
            ["Address"] = address,
            ["IsPrimary"] = true,
        }));
    }

    private JObject AccountResult(JObject customer)
    {
        string id = Text(customer, "CustomerId");
        JObject person = _Store.Get("CustomerPerson", id) ?? new JObject();
        var movements = Movements(id).ToList();
        return new JObject
        {
            ["CustomerId"] = id,
            ["CustomerLogin"] = customer["Login"],
            ["CustomerAccountNumber"] = customer["AccountNumber"],
            ["Description"] = customer["Description"],
            ["Email"] = customer["Email"],
            ["FirstName"] = person["FirstName"],
            ["LastName"] = person["LastName"],
            ["AccountBalance"] = movements.Sum(movement => Number(movement["Value"])),
            ["SessionTotalDue"] = SessionDue(id),
            ["BalanceMinLimit"] = _Store.Get("CustomerOutstanding", id)?["OwnLimit"] is { Type: not JTokenType.Null } limit ? -(decimal)limit : null,
            ["LastOperationDate"] = movements.LastOrDefault()?["Date"] ?? customer["CreateDate"],
        };
    }

    /// <summary>A credit or debit on the customer's account, kept as a movement.</summary>
    private ApiResponse AddTransaction(Call call)
    {
        JObject request = call.Object;
        if (_Store.Get("Customer", Text(request, "CustomerId")) is not { } customer)
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, "Customer not found");
        }
        decimal value = Math.Abs(Number(request["Value"]));
        _Store.Put("CustomerAccountMovement", new JObject
        {
            ["CustomerId"] = request["CustomerId"],
            ["Value"] = (bool?)request["IsCreditTransaction"] == true ? value : -value,
            ["PaymentType"] = request["TransactionPaymentType"],
            ["AdditionalInfo"] = request["AdditionalInfo"],
            ["UserLogin"] = request["UserLogin"],
            ["PosMachineName"] = request["PosMachineName"],
            ["Date"] = Now(),
        });
        return call.Ok(new JObject { ["Customer"] = customer });
    }

    private JObject AccountLine(JObject customer)
    {
        JObject line = Line(customer);
        line["Email1"] = line["Email"];
        line["Phone1"] = line["Phone"];
        line["Phone2"] = line["Mobile"];
        line["CustomerAccountBalance"] = line["AccountBalance"];
        line["AltId1"] = customer["AltId1"];
        line["AltId2"] = customer["AltId2"];
        line["AltId3"] = customer["AltId3"];
        line["ContactName"] = customer["ContactName"];
        return line;
    }

    /// <summary>
    /// The accounts at the end of the day asked: each account with a movement up to then, its balance then, and the
    /// credits and debits made up to then.
    /// </summary>
    private ApiResponse AccountsToDate(Call call)
    {
        DateTime end = (Date(call.Object["Date"]) ?? DateTime.Today).Date.AddDays(1);
        var item = new CustomerAccountsReportItem { LimitDate = end.AddDays(-1) };
        var results = new List<CustomerAccountResult>();
        foreach (JObject customer in _Store.All("Customer"))
        {
            var movements = Movements(Text(customer, "CustomerId")).Where(movement => Date(movement["Date"]) < end).ToList();
            if (movements.Count == 0)
            {
                continue;
            }
            JObject account = AccountResult(customer);
            account["AccountBalance"] = movements.Sum(movement => Number(movement["Value"]));
            account["LastOperationDate"] = movements[^1]["Date"];
            results.Add(account.ToObject<CustomerAccountResult>());
            var credits = movements.Where(movement => Number(movement["Value"]) > 0).ToList();
            var debits = movements.Where(movement => Number(movement["Value"]) < 0).ToList();
            item.AccountCredit += credits.Sum(movement => Number(movement["Value"]));
            item.AccountDebit += debits.Sum(movement => Number(movement["Value"]));
            item.AccountCreditCount += credits.Count;
            item.AccountDebitCount += debits.Count;
        }
        item.CustomerAccountResults = results.ToArray();
        return call.Ok(new ReportPrintResult { ReportItems = new ReportItem[] { item } });
    }

    /// <summary>Each customer named takes the limit sent as its own (none: it has none of its own).</summary>
    private ApiResponse SetOutstanding(Call call)
    {
        var ids = (call.Object["CustomerIds"] as JArray ?? new JArray()).Select(id => (string)id).ToList();
        foreach (string id in ids)
        {
            _Store.Put("CustomerOutstanding", new JObject { ["CustomerOutstandingId"] = id, ["OwnLimit"] = call.Object["Value"] });
        }
        return call.Ok(JToken.FromObject(ids.Count.ToString(CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// A quotation is saved as the order it is, numbered and dated, with its state, end date and discount kept
    /// beside it; any other order goes to the till's save.
    /// </summary>
    private ApiResponse SaveQuotationOrOrder(Call call)
    {
        JObject mobile = call.Object;
        if ((bool?)mobile["SaveQuotation"] != true || mobile["SalesOrder"] is not JObject order)
        {
            return SaveMobileObject(call);
        }
        DateTime now = DateTime.Now;
        string id = Text(order, "SalesOrderId");
        JObject quotation = _Store.Get("Quotation", id) ?? new JObject
        {
            ["QuotationId"] = id,
            ["QuotationNumber"] = "D" + now.ToString("yyyy", CultureInfo.InvariantCulture) + (_Store.All("Quotation").Count + 1).ToString("00000", CultureInfo.InvariantCulture),
            ["QuotationDate"] = now.ToString("o"),
            ["State"] = QuotationStates.Open,
            ["Deliveries"] = new JArray(),
        };
        quotation["EndDate"] = mobile["QuotationEndDate"];
        quotation["DiscountPercent"] = mobile["QuotationDiscountPercent"];
        quotation["DiscountReason"] = mobile["QuotationDiscountReason"];
        _Store.Put("Quotation", quotation);
        order["DocumentType"] = Devis;
        order["QuotationNumber"] = quotation["QuotationNumber"];
        order["QuotationDate"] = quotation["QuotationDate"];
        return SaveMobileObject(Resent(call, mobile));
    }

    /// <summary>The call again with the content changed (a call's content is read anew at each use).</summary>
    private static Call Resent(Call call, JObject content) => new(new ApiRequest
    {
        RequestId = call.Request.RequestId,
        Url = call.Request.Url,
        Verb = ApiRequestVerbs.POST,
        ContentType = ApiResponseContentTypes.AppJson,
        ResponseContentType = call.Request.GetActualResponseContentType(),
        Content = content.ToString(Newtonsoft.Json.Formatting.None),
    });

    private JObject QuotationSettings() => _Store.Get("QuotationSettings", "Settings") ?? new JObject
    {
        ["QuotationSettingsId"] = "Settings",
        ["ReminderDays"] = 7,
        ["DefaultValidityDays"] = QuotationValidity.DefaultDays,
        ["MinValidityDays"] = QuotationValidity.MinDays,
        ["MaxValidityDays"] = QuotationValidity.MaxDays,
        // The invoice system is a licence option: this unlicensed stand-in answers it locked.
        ["IsInvoiceSystemUnlocked"] = false,
    };

    /// <summary>The quotations dated in the filter's window (either bound unset: open), of a customer or text when given.</summary>
    private IEnumerable<JObject> Quotations(JObject filter)
    {
        DateTime? begin = Date(filter["BeginDate"]), end = Date(filter["EndDate"]);
        string text = Text(filter, "Text");
        foreach (JObject quotation in _Store.All("Quotation"))
        {
            if (_Store.Get("SalesOrder", Text(quotation, "QuotationId")) is not { } order || Date(quotation["QuotationDate"]) is not { } date
                || begin is { Year: > 1 } && date < begin || end is { Year: > 1 } && date >= end.Value.Date.AddDays(1)
                || !string.IsNullOrEmpty(Text(filter, "CustomerLogin")) && !Is(Text(order, "CustomerLogin"), Text(filter, "CustomerLogin")))
            {
                continue;
            }
            JObject customer = FindCustomer("Login", Text(order, "CustomerLogin"));
            var item = new JObject
            {
                ["SalesOrderId"] = quotation["QuotationId"],
                ["QuotationNumber"] = quotation["QuotationNumber"],
                ["QuotationDate"] = quotation["QuotationDate"],
                ["EndDate"] = quotation["EndDate"],
                ["CustomerLogin"] = order["CustomerLogin"],
                ["CustomerName"] = customer?["Description"] ?? order["CustomerName"],
                ["TotalDue"] = order["TotalDue"],
                ["State"] = quotation["State"],
                ["SellerLogin"] = order["CreateUserLogin"],
                ["OrderName"] = order["OrderName"],
                ["ReceiptNumber"] = order["ReceiptNumber"],
                ["DeliveryCount"] = (quotation["Deliveries"] as JArray)?.Count ?? 0,
                ["LastDeliveryDate"] = (quotation["Deliveries"] as JArray)?.LastOrDefault()?["Date"],
            };
            if (string.IsNullOrEmpty(text) || new[] { "QuotationNumber", "CustomerLogin", "CustomerName", "OrderName" }
                    .Any(name => Text(item, name)?.Contains(text, StringComparison.OrdinalIgnoreCase) == true))
            {
                yield return item;
            }
        }
    }

    /// <summary>The lines of an order (its details not cancelled) and its taxes by rate, as a bill shows them.</summary>
    private ApiResponse BillContent(Call call)
    {
        if (_Store.Get("SalesOrder", Text(call.Object, "SalesOrderId")) is not { } order)
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, "Sales order not found");
        }
        var details = Items(order["SalesOrderDetails"])
            .Where(detail => (int)Number(detail["Status"]) != StatusCanceled).ToList();
        JObject customer = FindCustomer("Login", Text(order, "CustomerLogin"));
        JObject address = customer == null ? null : _Store.Get("CustomerAddress", Text(customer, "CustomerId"))?["Address"] as JObject;
        return call.Ok(new JObject
        {
            ["TotalExcludingTax"] = details.Sum(detail => Number(detail["TotalDueWoTax"])),
            ["TicketCount"] = 1,
            ["CustomerSiren"] = customer?["AltId1"],
            ["CustomerAddress"] = address == null ? null : $"{Text(address, "AddressLine1")}, {Text(address, "PostalCode")} {Text(address, "City")}",
            ["Lines"] = new JArray(details.Select(detail => new JObject
            {
                ["Receipt"] = order["ReceiptNumber"] ?? order["QuotationNumber"],
                ["Date"] = order["CreateDate"],
                ["Qty"] = detail["Qty"],
                ["Name"] = detail["Name"],
                ["UnitPrice"] = detail["UnitPrice"],
                ["Amount"] = detail["TotalDue"],
            })),
            ["TaxLines"] = new JArray(details.GroupBy(detail => Number(detail["TaxRate"])).OrderBy(rate => rate.Key).Select(rate => new JObject
            {
                ["Rate"] = rate.Key,
                ["TotalDue"] = rate.Sum(detail => Number(detail["TotalDue"])),
                ["Vat"] = rate.Sum(detail => Number(detail["TaxAmount"])),
            })),
        });
    }

    /// <summary>An open quotation takes the state asked; its list item is answered.</summary>
    private ApiResponse ChangeQuotation(Call call, string state)
    {
        string id = Text(call.Object, "SalesOrderId");
        if (_Store.Get("Quotation", id) is not { } quotation)
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, "Quotation not found");
        }
        if (Text(quotation, "State") != QuotationStates.Open)
        {
            return Call.Refuse(ApiResponseStatusCodes.BadRequest, "Quotation is not open");
        }
        _Store.Put("Quotation", Set(quotation, "State", state));
        return call.Ok(Quotations(new JObject()).FirstOrDefault(item => Is(Text(item, "SalesOrderId"), id)));
    }

    /// <summary>A new open quotation with the same order lines, numbered and dated now.</summary>
    private ApiResponse DuplicateQuotation(Call call)
    {
        if (_Store.Get("SalesOrder", Text(call.Object, "SalesOrderId")) is not { } order || _Store.Get("Quotation", Text(order, "SalesOrderId")) is not { } source)
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, "Quotation not found");
        }
        string id = Guid.NewGuid().ToString();
        order["SalesOrderId"] = id;
        order["CreateDate"] = Now();
        order["CreateUserLogin"] = call.Object["UserLogin"];
        foreach (JObject detail in Items(order["SalesOrderDetails"]))
        {
            detail["SalesOrderDetailId"] = Guid.NewGuid().ToString();
            detail["SalesOrderId"] = id;
        }
        int days = Date(source["EndDate"]) is { } sourceEnd && Date(source["QuotationDate"]) is { } sourceDate ? (sourceEnd.Date - sourceDate.Date).Days : QuotationValidity.DefaultDays;
        var mobile = new JObject { ["SaveQuotation"] = true, ["SalesOrder"] = order, ["QuotationEndDate"] = DateTime.Today.AddDays(days).ToString("o") };
        SaveQuotationOrOrder(Resent(call, mobile));
        return call.Ok(Quotations(new JObject()).FirstOrDefault(item => Is(Text(item, "SalesOrderId"), id)));
    }

    /// <summary>The bill documents kept that the filter keeps: dated in its window, of its kinds, states, customer and number.</summary>
    private IEnumerable<JObject> BillDocuments(JObject filter)
    {
        DateTime? begin = Date(filter["Begin"]), end = Date(filter["End"]);
        var kinds = (filter["Kinds"] as JArray)?.Select(kind => (int)Number(kind)).ToList();
        var states = (filter["States"] as JArray)?.Select(state => (int)Number(state)).ToList();
        var documents = _Store.All("BillDocument").Where(document =>
                (begin is not { Year: > 1 } || Date(document["BillDate"]) >= begin) && (end is not { Year: > 1 } || Date(document["BillDate"]) < end)
                && (kinds is not { Count: > 0 } || kinds.Contains((int)Number(document["Kind"])))
                && (states is not { Count: > 0 } || states.Contains((int)Number(document["State"])))
                && (!Guid.TryParse(Text(filter, "CustomerId"), out Guid customer) || Is(Text(document, "CustomerId"), customer.ToString()))
                && (string.IsNullOrEmpty(Text(filter, "Number")) || Text(document, "BillNumber")?.Contains(Text(filter, "Number"), StringComparison.OrdinalIgnoreCase) == true)
                && ((bool?)filter["OpenOnly"] != true || Number(document["Remaining"]) != 0))
            .OrderByDescending(document => Date(document["BillDate"]));
        return filter["MaxCount"] is { Type: JTokenType.Integer } max ? documents.Take((int)max) : documents;
    }
}
