// Drop zone of the web site publication dialog (WebPublishDialog): reports drag enter/leave and
// the dropped files as { name, size, data } with data in base64 (null for a folder or an
// unreadable item). Served as _content/Brimera.CarreWebComponents.KioskManager/webPublish.js.
window.webPublish = {
    init: function (ref) {
        var zone = document.getElementById('drop-zone');
        if (!zone || zone.dataset.webPublish) return;
        zone.dataset.webPublish = '1';
        zone.addEventListener('dragenter', function (e) { e.preventDefault(); ref.invokeMethodAsync('OnDragEnter'); });
        zone.addEventListener('dragover', function (e) { e.preventDefault(); });
        zone.addEventListener('dragleave', function (e) {
            if (!zone.contains(e.relatedTarget)) ref.invokeMethodAsync('OnDragLeave');
        });
        zone.addEventListener('drop', function (e) {
            e.preventDefault();
            var files = Array.prototype.slice.call((e.dataTransfer && e.dataTransfer.files) || []);
            Promise.all(files.map(function (file) {
                return new Promise(function (resolve) {
                    var reader = new FileReader();
                    reader.onload = function () {
                        var url = reader.result;
                        resolve({ name: file.name, size: file.size, data: url.substring(url.indexOf(',') + 1) });
                    };
                    reader.onerror = function () { resolve({ name: file.name, size: file.size, data: null }); };
                    reader.readAsDataURL(file);
                });
            })).then(function (items) { ref.invokeMethodAsync('OnDrop', items); });
        });
    }
};
