// Floor-plan editor of SalesLocationPlanDialog: drags and resizes the .plan-item elements of the
// canvas, reports the selection (OnSelected) and zoom (OnZoom), and lists the moves that differ from
// each element's data-top/left/width/height baseline (changes).

const states = new WeakMap();
let nudgeTimer = null;

const box = item => ({
    top: parseInt(item.style.top) || 0,
    left: parseInt(item.style.left) || 0,
    width: parseInt(item.style.width) || 0,
    height: parseInt(item.style.height) || 0,
});

const baseline = item => ({
    top: parseInt(item.dataset.top) || 0,
    left: parseInt(item.dataset.left) || 0,
    width: parseInt(item.dataset.width) || 0,
    height: parseInt(item.dataset.height) || 0,
});

function place(state, item, b) {
    item.style.top = Math.max(0, Math.round(b.top)) + 'px';
    item.style.left = Math.max(0, Math.round(b.left)) + 'px';
    item.style.width = Math.max(10, Math.round(b.width)) + 'px';
    item.style.height = Math.max(10, Math.round(b.height)) + 'px';
    const now = box(item), base = baseline(item);
    const changed = now.top !== base.top || now.left !== base.left || now.width !== base.width || now.height !== base.height;
    item.classList.toggle('plan-changed', changed);
    showPlace(state, item);
}

function showPlace(state, item) {
    const root = state.canvas.closest('.plan-screen') ?? document;
    const xy = root.querySelector('[data-plan-xy]');
    if (!xy) return;
    const b = box(item);
    xy.textContent = item ? `X ${b.left}   Y ${b.top}   ${b.width} × ${b.height}` : '';
}

function select(state, item) {
    state.canvas.querySelectorAll('.plan-item.plan-selected').forEach(e => e.classList.remove('plan-selected'));
    state.selected = item;
    if (item) {
        item.classList.add('plan-selected');
        showPlace(state, item);
    }
    state.dotNet.invokeMethodAsync('OnSelected', item?.dataset.kind ?? '', item?.dataset.id ?? '');
}

export function init(canvas, dotNet) {
    if (!canvas) return;
    const state = { canvas, dotNet, zoom: 1, selected: null, drag: null };
    states.set(canvas, state);

    canvas.addEventListener('pointerdown', e => {
        const item = e.target.closest('.plan-item');
        if (!item || !canvas.contains(item)) {
            if (state.selected) select(state, null);
            return;
        }
        if (item !== state.selected) select(state, item);
        state.drag = { item, resize: e.target.classList.contains('plan-handle'), x: e.clientX, y: e.clientY, start: box(item) };
        item.classList.add('plan-active');
        canvas.setPointerCapture(e.pointerId);
        e.preventDefault();
    });

    canvas.addEventListener('pointermove', e => {
        const drag = state.drag;
        if (!drag) return;
        const dx = (e.clientX - drag.x) / state.zoom, dy = (e.clientY - drag.y) / state.zoom;
        const s = drag.start;
        place(state, drag.item, drag.resize
            ? { top: s.top, left: s.left, width: s.width + dx, height: s.height + dy }
            : { top: s.top + dy, left: s.left + dx, width: s.width, height: s.height });
    });

    const end = e => {
        if (!state.drag) return;
        state.drag.item.classList.remove('plan-active');
        state.drag = null;
        if (canvas.hasPointerCapture(e.pointerId)) canvas.releasePointerCapture(e.pointerId);
    };
    canvas.addEventListener('pointerup', end);
    canvas.addEventListener('pointercancel', end);

    canvas.addEventListener('keydown', e => {
        const moves = { ArrowUp: [0, -1], ArrowDown: [0, 1], ArrowLeft: [-1, 0], ArrowRight: [1, 0] };
        const move = moves[e.key];
        if (!move || !state.selected) return;
        nudge(state, move[0], move[1]);
        e.preventDefault();
    });

    // Ctrl + wheel zooms, as the zoom buttons do.
    canvas.addEventListener('wheel', e => {
        if (!e.ctrlKey) return;
        e.preventDefault();
        setZoom(canvas, state.zoom + (e.deltaY < 0 ? 0.1 : -0.1));
        dotNet.invokeMethodAsync('OnZoom', state.zoom);
    }, { passive: false });
}

function nudge(state, dx, dy) {
    const item = state.selected;
    if (!item) return;
    const b = box(item);
    place(state, item, { top: b.top + dy, left: b.left + dx, width: b.width, height: b.height });
}

export function setZoom(canvas, zoom) {
    const state = canvas && states.get(canvas);
    if (!state) return;
    state.zoom = Math.min(2, Math.max(0.5, Math.round(zoom * 10) / 10));
    canvas.style.zoom = state.zoom;
}

// Moves the selection one pixel now, then keeps moving it while the arrow button is held.
export function startNudge(canvas, dx, dy) {
    stopNudge();
    const state = canvas && states.get(canvas);
    if (!state?.selected) return;
    nudge(state, dx, dy);
    nudgeTimer = setInterval(() => nudge(state, dx, dy), 60);
}

export function stopNudge() {
    if (nudgeTimer !== null) {
        clearInterval(nudgeTimer);
        nudgeTimer = null;
    }
}

// Puts every element back on its baseline.
export function reset(canvas) {
    const state = canvas && states.get(canvas);
    if (!state) return;
    canvas.querySelectorAll('.plan-item').forEach(item => place(state, item, baseline(item)));
}

// The elements moved or resized since their baseline.
export function changes(canvas) {
    if (!canvas) return [];
    return [...canvas.querySelectorAll('.plan-item')]
        .map(item => ({ kind: item.dataset.kind, id: item.dataset.id, ...box(item), base: baseline(item) }))
        .filter(c => c.top !== c.base.top || c.left !== c.base.left || c.width !== c.base.width || c.height !== c.base.height)
        .map(({ base, ...c }) => c);
}
