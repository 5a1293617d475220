// Sends the vehicle CSV upload form with XMLHttpRequest, shows the upload's progress, then the answer's message.
$(function () {
    $('#uploadForm').on('submit', function (e) {
        e.preventDefault();
        var bar = $('#uploadProgress');
        var message = $('#uploadMessage').text('');
        var request = new XMLHttpRequest();
        request.upload.onprogress = function (progress) {
            if (progress.lengthComputable) {
                var percent = Math.round(progress.loaded * 100 / progress.total) + '%';
                bar.css('width', percent).text(percent);
            }
        };
        request.onload = function () {
            message.text(request.responseText ? JSON.parse(request.responseText) : 'Nothing was added.');
        };
        request.open('POST', this.action);
        request.send(new FormData(this));
    });
});
