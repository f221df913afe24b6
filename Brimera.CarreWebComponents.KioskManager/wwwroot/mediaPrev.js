// Local preview of a picked image or video in the kiosk configurator (UIImageDialog):
// a blob URL for the file chosen in a file input, and its release.
// Served as _content/Brimera.CarreWebComponents.KioskManager/mediaPrev.js.
window.mediaPrev = {
    // The blob URL of the first file of the input with this id; "" when there is none.
    createBlobUrl: function (inputId) {
        var input = document.getElementById(inputId);
        var file = input && input.files && input.files[0];
        return file ? URL.createObjectURL(file) : '';
    },
    revokeBlobUrl: function (url) {
        if (url && url.indexOf('blob:') === 0) URL.revokeObjectURL(url);
    }
};
