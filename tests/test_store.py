# Drives the started store over HTTP as a browser does, one cookie jar a user, on a fresh database.
# Prints "N passed, N failed" and exits non-zero on a failure.
import http.cookiejar, os, sys, traceback, urllib.parse, urllib.request

BASE = "http://127.0.0.1:" + os.environ.get("PORT", "8090")
tests = []


def test(function):
    tests.append(function)
    return function


class Browser:
    def __init__(self):
        self.opener = urllib.request.build_opener(urllib.request.HTTPCookieProcessor(http.cookiejar.CookieJar()))

    def get(self, path, **query):
        return self.open(path + ("?" + urllib.parse.urlencode(query) if query else ""))

    def post(self, path, **fields):
        return self.open(path, urllib.parse.urlencode(fields).encode())

    def open(self, path, data=None, headers={}):
        """Follows redirects; returns the final path and the page."""
        with self.opener.open(urllib.request.Request(BASE + path, data, headers), timeout=300) as response:
            return urllib.parse.urlsplit(response.geturl()).path, response.read().decode()


admin = Browser()


def multipart(fields, filename, content):
    parts = [b'--b\r\nContent-Disposition: form-data; name="%s"\r\n\r\n%s\r\n' % (k.encode(), v.encode()) for k, v in fields.items()]
    parts.append(b'--b\r\nContent-Disposition: form-data; name="file"; filename="%s"\r\n\r\n%s\r\n--b--\r\n' % (filename.encode(), content))
    return b"".join(parts)


def add_product(name, category, price, image):
    data = multipart({"name": name, "category": category, "price": price, "specification": name + " spec"}, image, b"png " + name.encode())
    return admin.open("/Admin/add", data, {"Content-Type": "multipart/form-data; boundary=b"})


def product_id(name):
    page = admin.get("/Admin/update")[1]
    return page.split('">' + name + "<")[0].rsplit("pId=", 1)[1]


@test
def added_category_shows_in_front_page_menu():
    admin.get("/Admin/add_category", category_name="Hp")
    admin.post("/Admin/add_category", category_name="Dell")
    path, page = Browser().get("/")
    assert "/Laptop/index1?category_name=Dell" in page, page


@test
def about_opens():
    assert "About" in Browser().get("/Home/about")[1]


failed = 0
for function in tests:
    try:
        function()
        print("PASS", function.__name__)
    except Exception:
        failed += 1
        print("FAIL", function.__name__)
        traceback.print_exc()
print("%d passed, %d failed" % (len(tests) - failed, failed))
sys.exit(1 if failed else 0)
