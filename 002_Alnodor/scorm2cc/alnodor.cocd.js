// Keeps a SCO's run-time values between launches in a cookie of the page that wraps it.
var AlnodorCocd = {
  name: function () {
    return "alnodor_" + location.pathname.replace(/[^A-Za-z0-9]/g, "_");
  },
  load: function () {
    var cookies = document.cookie ? document.cookie.split("; ") : [];
    for (var i = 0; i < cookies.length; i++) {
      var eq = cookies[i].indexOf("=");
      if (cookies[i].substring(0, eq) === AlnodorCocd.name()) {
        return AlnodorXml.fromText(decodeURIComponent(cookies[i].substring(eq + 1)));
      }
    }
    return {};
  },
  save: function (values) {
    document.cookie = AlnodorCocd.name() + "=" + encodeURIComponent(AlnodorXml.toText(values)) +
      "; path=/; max-age=31536000";
  }
};
