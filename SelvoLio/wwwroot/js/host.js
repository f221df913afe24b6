// Page functions the app's Blazor views call through IJSRuntime.
(function () {
    // Theme of the page: "dark" or "light", kept in localStorage (ThemeManager of 016).
    window.appTheme = {
        get: function () {
            return localStorage.getItem('app-theme')
                || (window.matchMedia && window.matchMedia('(prefers-color-scheme: dark)').matches ? 'dark' : 'light');
        },
        set: function (theme) {
            localStorage.setItem('app-theme', theme);
            document.documentElement.setAttribute('data-theme', theme);
        }
    };

    // Till theme (PosHostApp).
    window.padSetTheme = function (isDark) {
        document.documentElement.setAttribute('data-theme', isDark ? 'dark' : 'light');
    };

    // Till's start trace (PadHome): the page's own load steps, each with its time in Unix milliseconds.
    window.padBootMarks = function () {
        var t = performance.timing;
        return { 'document lu': t.domContentLoadedEventEnd, 'page chargée': t.loadEventEnd };
    };

    // Scrolls the first element matching the selector into view (selected cart line).
    window.padReveal = function (selector) {
        var el = document.querySelector(selector);
        if (el) el.scrollIntoView({ block: 'nearest' });
    };

    // Kiosk: a short pulse on the tile whose data-key was just added to the cart.
    window.kioskFly = function (key) {
        var tile = document.querySelector('[data-key="' + CSS.escape(String(key)) + '"]');
        if (tile && tile.animate) {
            tile.animate([{ transform: 'scale(1)' }, { transform: 'scale(0.92)' }, { transform: 'scale(1)' }], { duration: 300 });
        }
    };

    // Back office host (HostLayout / Main): the layout attaches itself, so that closing the back
    // office's window (carreWindow.close, which its pages call to go back past their entry point)
    // leaves the administration; the back key first closes an open MudBlazor popover.
    window.carreHost = {
        _ref: null,
        attach: function (dotnetRef) {
            window.carreHost._ref = dotnetRef;
        },
        closePopover: function () {
            var open = document.querySelector('.mud-popover-open');
            if (!open) return false;
            document.dispatchEvent(new KeyboardEvent('keydown', { key: 'Escape', bubbles: true }));
            document.body.click();
            return true;
        }
    };
    window.carreWindow = {
        close: function () {
            if (window.carreHost._ref) window.carreHost._ref.invokeMethodAsync('Close');
        }
    };

    // Dev overlay (DevScreenName): Ctrl+Shift+D asks the component to show the screen's name.
    window.devScreen = {
        _ref: null,
        attach: function (dotnetRef, titles) {
            window.devScreen._ref = dotnetRef;
            document.addEventListener('keydown', window.devScreen._onKey);
        },
        detach: function () {
            document.removeEventListener('keydown', window.devScreen._onKey);
            window.devScreen._ref = null;
        },
        _onKey: function (e) {
            if (e.ctrlKey && e.shiftKey && e.key.toLowerCase() === 'd' && window.devScreen._ref) {
                window.devScreen._ref.invokeMethodAsync('Show');
            }
        }
    };

    var saved = localStorage.getItem('app-theme');
    if (saved) document.documentElement.setAttribute('data-theme', saved);
})();
