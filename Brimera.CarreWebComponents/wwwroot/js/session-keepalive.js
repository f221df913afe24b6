// SessionKeepAlive (Brimera.CarreWebComponents): a request to the application every interval, so that
// the server renews the sliding authentication cookie while the page stays open.

let timer = null;

export function start(intervalSeconds) {
    stop();
    timer = setInterval(() => {
        fetch(document.baseURI, { method: 'HEAD', credentials: 'same-origin', cache: 'no-store' }).catch(() => { });
    }, intervalSeconds * 1000);
}

export function stop() {
    if (timer !== null) {
        clearInterval(timer);
        timer = null;
    }
}
