// The SCORM run-time that the wrapper page gives its SCO: API (SCORM 1.2) and API_1484_11 (SCORM 2004).
var AlnodorRte = (function () {
  var messages = { "0": "No error", "101": "General exception", "103": "Already initialized",
    "104": "Content instance terminated", "112": "Termination before initialization",
    "113": "Termination after termination", "122": "Retrieve data before initialization",
    "123": "Retrieve data after termination", "132": "Store data before initialization",
    "133": "Store data after termination", "142": "Commit before initialization",
    "143": "Commit after termination", "201": "Invalid argument error", "301": "Not initialized" };

  // codes[call]: the error before initialization and the one after the session has ended.
  function session(codes, defaults) {
    var state = "new", error = "0", values = {};
    function refuse(code, result) { error = code; return result; }
    function running(call) {
      error = state === "running" ? "0" : codes[call][state === "new" ? 0 : 1];
      return state === "running";
    }
    return {
      initialize: function (param) {
        if (param) return refuse("201", "false");
        if (state !== "new") return refuse(codes.init[state === "running" ? 0 : 1], "false");
        values = AlnodorCocd.load();
        for (var name in defaults) {
          if (!values.hasOwnProperty(name)) values[name] = defaults[name];
        }
        state = "running";
        return refuse("0", "true");
      },
      finish: function (param) {
        if (param) return refuse("201", "false");
        if (!running("finish")) return "false";
        AlnodorCocd.save(values);
        state = "ended";
        return "true";
      },
      getValue: function (name) {
        if (!running("get")) return "";
        return values.hasOwnProperty(name) ? values[name] : "";
      },
      setValue: function (name, value) {
        if (!running("set")) return "false";
        values[name] = String(value);
        return "true";
      },
      commit: function (param) {
        if (param) return refuse("201", "false");
        if (!running("commit")) return "false";
        AlnodorCocd.save(values);
        return "true";
      },
      getLastError: function () { return error; },
      getErrorString: function (code) { return messages[code] || ""; },
      getDiagnostic: function (code) { return messages[code || error] || ""; }
    };
  }

  return {
    api12: function () {
      var s = session({ init: ["101", "101"], finish: ["301", "301"], get: ["301", "301"], set: ["301", "301"],
        commit: ["301", "301"] }, { "cmi.core.lesson_status": "not attempted" });
      return { LMSInitialize: s.initialize, LMSFinish: s.finish, LMSGetValue: s.getValue, LMSSetValue: s.setValue,
        LMSCommit: s.commit, LMSGetLastError: s.getLastError, LMSGetErrorString: s.getErrorString,
        LMSGetDiagnostic: s.getDiagnostic };
    },
    api2004: function () {
      var s = session({ init: ["103", "104"], finish: ["112", "113"], get: ["122", "123"], set: ["132", "133"],
        commit: ["142", "143"] }, { "cmi.completion_status": "unknown", "cmi.success_status": "unknown" });
      return { Initialize: s.initialize, Terminate: s.finish, GetValue: s.getValue, SetValue: s.setValue,
        Commit: s.commit, GetLastError: s.getLastError, GetErrorString: s.getErrorString,
        GetDiagnostic: s.getDiagnostic };
    }
  };
}());
