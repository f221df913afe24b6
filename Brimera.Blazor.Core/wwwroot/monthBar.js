// Helper of MonthValueBar (Brimera.Blazor.Core): reports the width of the month strip whenever the
// number of months that fit in it changes (same sizes as MonthBarWindow: 88 px months, 4 px gaps,
// 96 px of arrows).

const observers = new WeakMap();

const fitCount = width => width <= 0 ? 12 : Math.min(12, Math.max(1, Math.floor((width - 96 + 4) / (88 + 4))));

export function observe(element, dotNetRef) {
    if (!element || observers.has(element)) return;
    let last = 0;
    const observer = new ResizeObserver(entries => {
        const width = entries[entries.length - 1].contentRect.width;
        const fit = fitCount(width);
        if (fit === last) return;
        last = fit;
        dotNetRef.invokeMethodAsync('SetWidth', width);
    });
    observer.observe(element);
    observers.set(element, observer);
}

export function unobserve(element) {
    const observer = element && observers.get(element);
    if (!observer) return;
    observer.disconnect();
    observers.delete(element);
}
