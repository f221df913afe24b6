// Keyboard navigation helpers of the back-office lists.

export function scrollIntoView(element) {
    element?.scrollIntoView({ block: 'nearest' });
}

export function blurActive() {
    document.activeElement?.blur?.();
}
