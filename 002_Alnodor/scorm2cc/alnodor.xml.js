// Turns a SCO's run-time values (name to value) into XML text and back.
var AlnodorXml = {
  escape: function (text) {
    return String(text).replace(/&/g, "&amp;").replace(/</g, "&lt;").replace(/>/g, "&gt;").replace(/"/g, "&quot;");
  },
  toText: function (values) {
    var xml = "<cmi>";
    for (var name in values) {
      if (values.hasOwnProperty(name)) {
        xml += "<v n=\"" + AlnodorXml.escape(name) + "\">" + AlnodorXml.escape(values[name]) + "</v>";
      }
    }
    return xml + "</cmi>";
  },
  fromText: function (text) {
    var values = {};
    var nodes = new DOMParser().parseFromString(text, "application/xml").getElementsByTagName("v");
    for (var i = 0; i < nodes.length; i++) {
      values[nodes[i].getAttribute("n")] = nodes[i].textContent;
    }
    return values;
  }
};
