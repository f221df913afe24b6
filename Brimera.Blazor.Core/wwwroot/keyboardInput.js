// Helpers of KeyboardInput (Brimera.Blazor.Core): the device keyboard and the inline keyboard's state.

const input = root => root.querySelector('.ki-input');

// A touch screen brings up its own keyboard when a field gets the focus.
export function usesNativeKeyboard() {
    return window.matchMedia('(pointer: coarse)').matches;
}

// Returns whether the inline keyboard starts expanded: it starts folded, so that a page with several
// fields does not open a keyboard under each of them; its toggle opens it.
export function initialize(root) {
    return false;
}

// Expanding takes the focus off the field, so that the system keyboard closes; collapsing gives it back.
export function setExpanded(root, expanded) {
    const field = input(root);
    if (!field) return;
    if (expanded) field.blur(); else field.focus();
}

export function focusInput(root) {
    input(root)?.focus();
}

// Nothing is registered per field, so there is nothing to release.
export function detach(inputId) {
}
