/*
 * Five prompt callbacks; each takes NepInteractionData and returns a Task of
 * NepInteractionResponse, so an implementation can await user input before answering.
 */
using System.Threading.Tasks;

namespace SelvoLio.Services.Nepting;

public interface INepInteractionHandler
{
    Task<NepInteractionResponse> OnDisplayAsync(NepInteractionData data);
    Task<NepInteractionResponse> OnQuestionAsync(NepInteractionData data);
    Task<NepInteractionResponse> OnMenuAsync(NepInteractionData data);
    Task<NepInteractionResponse> OnEntryAsync(NepInteractionData data);
    Task<NepInteractionResponse> OnCardInfoAsync(NepInteractionData data);
}
